using System.Collections.Generic;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.AI
{
    /// <summary>
    /// Chooses a target for an action among the cards and players it is given.
    /// </summary>
    public interface ITargetResolver : IResolver
    {
        void Clear();

        void SetController(PlayerController playerController);

        void SetSource(Card source);

        void SetAction(ActionData actionData);

        void SetCards(List<Card> cards);

        void SetPlayers(List<PlayerController> players);

        void SetParameters(List<TargetResolverParameter> lParams);

        bool Execute();
    }
}
