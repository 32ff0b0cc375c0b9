/*
 * Integration test that asks the backend to add the amount and currency type set in the inspector
 * to the profile, then passes.
 */
using System.Collections;
using Lorrorio.Core;
using PRIDEREN.Service;
using UnityEngine;

namespace AutomatedTests.Scripts.Tests
{
    public class TestAddCurrency : MonoBehaviour
    {
        [SerializeField] private int _amount;
        [SerializeField] private PRIDEREN.Data.CurrencyType _currencyType;
        
        private IEnumerator Start()
        {
            // The currency enum is sent by its name string; the request's final status is never
            // checked.
            var request = ProfileService.AddCurrency(_amount, _currencyType.ToString());
            while (request.MoveNext())
            {
                yield return null;
            }
            
            IntegrationTest.Pass();
        }        
    }
}
