/*
 * Reuses StoredManaCondition's check but measures the StoredSpectacle field of accumulated mana.
 */
using PRIDEREN.Model;

namespace PRIDEREN.Data
{
    [Conditions.ConditionResolver(ConditionType.SpectacleMana)]
    public class SpectacleManaCondition : StoredManaCondition
    {
        protected override int GetTargetMana(ManaData pManaData)
        {
            return pManaData.StoredSpectacle;
        }
    }
}
