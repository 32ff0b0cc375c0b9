using System;
using PRIDEREN.Data;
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
    }
}
