/*
 * Shows a menu with a product text field and a button that starts a canvas purchase of exactly one
 * unit of the typed product. The outcome goes to the inherited HandleResult.
 */
using System;
using UnityEngine;

namespace Facebook.Unity.Example
{
    internal class Pay : MenuBase
    {
        private string payProduct = String.Empty;

        public Pay() { }

        protected override void GetGui()
        {
            LabelAndTextField("Product: ", ref this.payProduct);
           
            if (Button("Call Pay")) {
                this.CallFBPay();
            }
            GUILayout.Space(10);
        }

        void CallFBPay()
        {
            // Only the product, action and quantity are set. Every other optional purchase
            // argument is passed as null.
            FB.Canvas.Pay(
                product : this.payProduct, 
                action : "purchaseitem",
                quantity : 1,
                quantityMin : null,
                quantityMax : null,
                requestId : null,
                pricepointId : null,
                testCurrency : null,
                callback : this.HandleResult);
        }
    }
}
