/*
 * Writes integer values from a list of localization variable strings into ability data properties
 * through reflection. The public entry points walk an ability's filter, its actions and its
 * conditions, and also each action's own filters and conditions. Each object that implements
 * ILocalizationVariableLink supplies its LocalizationVarLink entries. An entry picks a string from
 * lVariables and names a dotted property path in Field. GetPropertyMethod resolves that path to a
 * setter and the object that owns it, and the parsed number, negated when the link says so, is
 * passed to that setter.
 */
using System.Collections.Generic;
using PRIDEREN.Data;
using PRIDEREN.Utilities;
using System.Reflection;

public class AbilitySerializer
{
    public static void ApplyLocalizationVarToAbility(List<string> lVariables, List<AbilityData> lAbilities)
    {
        foreach (AbilityData data in lAbilities)
        {
            ApplyLocalizationVarToAbility(lVariables, data);
        }
    }

    public static void ApplyLocalizationVarToAbility(List<string> lVariables, AbilityData pAbilityData)
    {
        // The ability filter is handled first, then the actions, then the conditions. If two links
        // write the same property, the later write wins.
        ApplyLocalizationVarToTarget(lVariables, pAbilityData.Filter);

        foreach (ActionData action in pAbilityData.Actions)
        {
            ApplyLocalizationVarToActionData(lVariables, action);
        }

        foreach (ConditionData data in pAbilityData.Conditions)
        {
            ApplyLocalizationVarToConditionData(lVariables, data);
        }
    }

    private static void ApplyLocalizationVarToActionData(List<string> lVariables,ActionData pAction)
    {
        // The action is a link source itself, besides its four filters. A null filter is skipped
        // by the ILocalizationVariableLink overload.
        ApplyLocalizationVarToTarget(lVariables, pAction);
        ApplyLocalizationVarToTarget(lVariables, pAction.ActionFilter);
        ApplyLocalizationVarToTarget(lVariables, pAction.AdditionalFilter);
        ApplyLocalizationVarToTarget(lVariables, pAction.TargetFilter);
        ApplyLocalizationVarToTarget(lVariables, pAction.TargetFilterAdditive);

        if (pAction.Conditions != null)
        {
            foreach (ConditionData data in pAction.Conditions)
            {
                ApplyLocalizationVarToConditionData(lVariables, data);
            }
        }
    }

    private static void ApplyLocalizationVarToConditionData( List<string> lVariables, ConditionData pConditionData)
    {
        ApplyLocalizationVarToTarget(lVariables, pConditionData.Filter);
        ApplyLocalizationVarToTarget(lVariables, pConditionData.FilterDataExtra);
    }

    private static void ApplyLocalizationVarToTarget(List<string> lVariables, ILocalizationVariableLink pSourceTarget)
    {
        if (pSourceTarget != null)
        {
            // The source's own link list is applied, with the source as the root object for each
            // Field path.
            ApplyLocalizationVarToTarget(lVariables, pSourceTarget.LocalizationVarLink, pSourceTarget);
        }
    }

    private static void ApplyLocalizationVarToTarget(List<string> lVariables, List<LocalizationVarLinkData> lLinkData, object pSourceTarget)
    {
        if (lLinkData != null)
        {
            foreach (LocalizationVarLinkData data in lLinkData)
            {
                ApplyLocalizationVarToTarget(lVariables, data, pSourceTarget);
            }
        }
    }

    private static void ApplyLocalizationVarToTarget(List<string> lVariables, LocalizationVarLinkData pLinkData, object pSourceTarget)
    {
        // GetRealIndex derives the index from the link and the list. An index past the end, or a
        // null or empty string, leaves the property untouched.
        int index = LocalizationVarLinkData.GetRealIndex(pLinkData, lVariables);
        if (index < lVariables.Count && !string.IsNullOrEmpty(lVariables[index]))
        {
            MethodInfo oSetMethodInfo = null;
            object pInvokeTarget;
            oSetMethodInfo = GetPropertyMethodSet(pSourceTarget, pLinkData.Field, out pInvokeTarget);
            if (oSetMethodInfo != null && pInvokeTarget != null)
            {
                int currentValue;
                // Text that does not parse as an int after GameUtility.RemoveTextTags writes
                // nothing. For example, a parsed 3 with Negative set is written as -3. The value
                // is passed as a boxed int, so the setter must accept int.
                if (int.TryParse(GameUtility.RemoveTextTags(lVariables[index]), out currentValue))
                {
                    if (pLinkData.Negative)
                    {
                        currentValue *= -1;
                    }

                    oSetMethodInfo.Invoke(pInvokeTarget, new object[] { currentValue });
                }
            }
        }
    }

    public static MethodInfo GetPropertyMethodSet(object pSourceTarget, string sField, out object pInvokeTarget)
    {
        return GetPropertyMethod(pSourceTarget, sField, false, out pInvokeTarget);
    }

    public static MethodInfo GetPropertyMethodGet(object pSourceTarget, string sField, out object pInvokeTarget)
    {
        return GetPropertyMethod(pSourceTarget, sField, true, out pInvokeTarget);
    }

    /// <summary>
    /// Walks a path such as "A.B" through property getters, since property accessors compile to
    /// get_/set_ methods. For every segment but the last, get_A gives the next type through its
    /// declared return type and, while the target is non-null, is invoked to reach the next object.
    /// On the last segment the get_ or set_ accessor is only looked up, not invoked. pInvokeTarget
    /// ends as its owner, or null if a getter returned null.
    /// </summary>
    private static MethodInfo GetPropertyMethod(object pSourceTarget, string sField, bool bGetter, out object pInvokeTarget)
    {
        MethodInfo oSetMethodInfo = null;
        System.Type oCurrentType = pSourceTarget.GetType();
        pInvokeTarget = pSourceTarget;

        // field separator for recusivity
        string[] arrField = sField.Split('.');

        for (int i = 0; i < arrField.Length; i++)
        {
            bool isLast = (arrField.Length - 1 == i);
            string sPartField = arrField[i];

            if (isLast)
            {
                if (bGetter)
                {
                    oSetMethodInfo = oCurrentType.GetMethod("get_" + sPartField);
                }
                else
                {
                    oSetMethodInfo = oCurrentType.GetMethod("set_" + sPartField);
                }
            }
            else
            {
                MethodInfo oGetMethodInfo = oCurrentType.GetMethod("get_" + sPartField);
                // A segment with no public getter leaves both type and target unchanged.
                if (oGetMethodInfo != null)
                {
                    oCurrentType = oGetMethodInfo.ReturnType;
                    if (pInvokeTarget != null)
                    {
                        pInvokeTarget = oGetMethodInfo.Invoke(pInvokeTarget, null);
                    }
                }
            }
        }

        return oSetMethodInfo;
    }
}
