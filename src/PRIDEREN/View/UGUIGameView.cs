using PRIDEREN.Controller.ModelRequest;
using PRIDEREN.Controller.ModelRequest.LocalPlayerRequests;
using PRIDEREN.Data;
using PRIDEREN.Model;
using Lorrorio.Core;
using Lorrorio.Core.Localization;
using Lorrorio.Orps;
using Lorrorio.Orps.Models;
using Lorrorio.Sounds;
using Lorrorio.Splash;
using Lorrorio.Utils;
using Lorrorio.UI;
using Lorrorio.Core.Concurrent;
using Lorrorio.Tween;
using UnityEngine;
using UnityEngine.UI;
using PRIDEREN.View.ModelHelper;
using PRIDEREN.Service;
using Lorrorio.Core.Logger;
using Lorrorio.Foundation.Loading;
using Lorrorio.Core.Extensions;
using Lorrorio.Localization;
using PRIDEREN.View.Helper;
using PRIDEREN.Controller.Requests;
using PathologicalGames;
using Lorrorio.Services;
using Lorrorio.UI.Screens;
using MTGPQ.Utils;
using PRIDEREN.Controller.Model;
using PRIDEREN.Controller.Util;

namespace PRIDEREN.View
{
/// <summary>
/// Empty MonoBehaviour; the using directives bring in namespaces that its body does not use.
/// </summary>
public class UGUIGameView : MonoBehaviour
{
}
}
