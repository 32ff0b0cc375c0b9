/*
 * Declares an empty MonoBehaviour with no fields or methods, so attaching it adds no behaviour of
 * its own.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using Lorrorio.Core;
using Lorrorio.Utils;
using Lorrorio.UI;
using Lorrorio.Tween;
using UnityEngine;
using UnityEngine.UI;
using PRIDEREN.Service;
using Lorrorio.Core.Extensions;
using Lorrorio.Localization;
using PathologicalGames;

namespace PRIDEREN.View
{
public class UGUIGameView : MonoBehaviour
{
}
}
