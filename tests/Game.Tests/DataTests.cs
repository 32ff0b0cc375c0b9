using System;
using System.Collections.Generic;
using PRIDEREN.Data;
using PRIDEREN.Service;
using Xunit;

namespace Game.Tests
{
    public class DataTests
    {
        // An entity holds its components by id; the component manager files them by type, and the
        // entity answers each by its type through it.
        [Fact]
        public void EntityAnswersItsComponentsByType()
        {
            Entity entity = new Entity(Guid.NewGuid());
            CardData card = new CardData();
            card.Id = "data-test-card";
            card.Title = "Shock";
            entity.AddComponent(card, true);
            StatsData stats = entity.AddComponent<StatsData>();
            stats.Power = 2;

            Assert.Same(card, entity.GetComponent<CardData>());
            Assert.Same(stats, entity.GetComponent<StatsData>());
            Assert.Null(entity.GetComponent<EvergreenData>());
            Assert.Equal(new[] { "data-test-card", stats.Id }, entity.Components.ToArray());
        }

        // A missing id answers nothing, and a second component under an id already filed for its
        // type leaves the first in place.
        [Fact]
        public void ComponentManagerKeepsTheFirstComponentOfAnId()
        {
            CardData first = new CardData();
            first.Id = "data-test-duplicate";
            CardData second = new CardData();
            second.Id = "data-test-duplicate";
            ComponentManager.Instance.RegisterComponent(first);
            ComponentManager.Instance.RegisterComponent(second);

            Assert.Same(first, ComponentManager.Instance.GetComponent<CardData>("data-test-duplicate"));
            Assert.Null(ComponentManager.Instance.GetComponent<CardData>("data-test-missing"));
        }

        // Generated structs read what they write, field by field: an event's reward showcase element
        // keeps its reward (type, amount, product) and the bot parameters keep their planeswalkers.
        [Fact]
        public void GeneratedStructsReadBackWhatTheyWrite()
        {
            var element = new ShowcaseElementData();
            element.RewardShowcase = new RewardData { RewardType = RewardType.BoxProduct, Amount = 3, ProductId = "box_1" };
            var back = new ShowcaseElementData().FromByteArray(element.ToByteArray());
            Assert.Equal(RewardType.BoxProduct, back.RewardShowcase.RewardType);
            Assert.Equal(3, back.RewardShowcase.Amount);
            Assert.Equal("box_1", back.RewardShowcase.ProductId);

            var bot = new BotParameterData { BotToPLayerLevelDifference = 2 };
            bot.AvailablePlaneswalker = new List<PlaneswalkerInfo> { new PlaneswalkerInfo { StaticId = "pw_chandra" } };
            var botBack = new BotParameterData().FromByteArray(bot.ToByteArray());
            Assert.Equal("pw_chandra", botBack.AvailablePlaneswalker[0].StaticId);
            Assert.Equal(2, botBack.BotToPLayerLevelDifference);
        }
    }
}
