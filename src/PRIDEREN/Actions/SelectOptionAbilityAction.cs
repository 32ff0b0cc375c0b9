/*
 * Records which option the player chose by tagging the targeted cards, supports and creatures. It
 * first gathers their Tags components, including the tags of any other battlefield card with the
 * same StaticID as a targeted creature. It then removes both option tags from all of them and adds
 * SelectOption1 or SelectOption2 to match the event's SelectedOption.
 */
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Abilities;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Actions
{

    [ActionResolver(ActionType.SelectOption)]
    public class SelectOptionAbilityAction : ActionBase
    {
        public SelectOptionAbilityAction()
        {
        }

        public override IEnumerator DoResolve(AbilityEventData pAbilityEventData, ActionData pActionData, TargetGroup pTargetGroup, ActionContext pActionContext)
        {
            List<Tags> lTags = new List<Tags>();

            foreach (Card pCard in pTargetGroup.Cards)
            {
                Tags pTags = pCard.GetComponent<Tags>();
                if (pTags != null)
                {
                    lTags.Add(pTags);
                }
            }

            foreach (Support pSupport in pTargetGroup.Supports)
            {
                Tags pTags = pSupport.GetComponent<Tags>();
                if (pTags != null)
                {
                    lTags.Add(pTags);
                }
            }

            foreach (Creature pCreature in pTargetGroup.Creatures)
            {
                Tags pTags = pCreature.GetComponent<Tags>();
                if (pTags != null)
                {
                    lTags.Add(pTags);
                }

                // The battlefield of the creature's controller is searched, or the source
                // controller's battlefield when the card has no controller.
                Card pNewCreature = null;
                if (pCreature.Card.Controller != null)
                {
                    pNewCreature = pCreature.Card.Controller.Player.Battlefield.Creatures.FindCardByStaticID(pCreature.Card.StaticID);
                }
                else
                {
                    pNewCreature = pAbilityEventData.SourceController.Player.Battlefield.Creatures.FindCardByStaticID(pCreature.Card.StaticID);
                }

                // A different card object with the same StaticID is tagged too, so both copies
                // carry the same option.
                if (pNewCreature != null && pNewCreature != pCreature.Card)
                {
                    pTags = pNewCreature.GetComponent<Tags>();
                    if (pTags != null)
                    {
                        lTags.Add(pTags);
                    }
                }
            }

            // Both tags are cleared first, so a target never keeps the tag from an earlier choice.
            RemoveTags(lTags, "SelectOption1");
            RemoveTags(lTags, "SelectOption2");

            // Any SelectedOption other than 1 or 2 leaves both tags removed.
            if (pAbilityEventData.SelectedOption == 1)
            {
                AddTags(lTags, "SelectOption1");
            }
            else if (pAbilityEventData.SelectedOption == 2)
            {
                AddTags(lTags, "SelectOption2");
            }
            yield break;
        }
        protected void RemoveTags(List<Tags> lTags, string sTag)
        {
            foreach (Tags pTags in lTags)
            {
                pTags.Remove(sTag);
            }
        }

        protected void AddTags(List<Tags> lTags, string sTag)
        {
            foreach (Tags pTags in lTags)
            {
                pTags.Add(sTag);
            }
        }
    }
}
