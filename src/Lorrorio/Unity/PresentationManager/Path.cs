namespace Lorrorio.Unity.PresentationManager
{
    /// <summary>
    /// The state paths the presentation editor generates: each constant is a state's name as the
    /// presentations' state tables hold it, for RelativeTarget.SetPath and RunSubPresentation.Run.
    /// </summary>
    public static class Path
    {
        /// States of the same presentation as the state that names them.
        public static class Sibling
        {
            public const string MainMenuState = "MainMenuState";
            public const string GameSceneState = "GameSceneState";
            public const string PlayerProfileState = "PlayerProfileState";
            public const string CardFinderState = "CardFinderState";
        }

        /// States run as a sub-presentation of the state that names them.
        public static class SubPresentation
        {
            public const string PasswordState = "PasswordState";
            public const string ConfigurationState = "ConfigurationState";
            public const string AndroidPermissionState = "AndroidPermissionState";
            public const string LoginState = "LoginState";
            public const string VersionCheckState = "VersionCheckState";
            public const string LoadProfileState = "LoadProfileState";
            public const string PlayerGuildState = "PlayerGuildState";
            public const string InitGameEventState = "InitGameEventState";
            public const string InitCustomEventState = "InitCustomEventState";
            public const string IAPRestoreState = "IAPRestoreState";
            public const string GameChatState = "GameChatState";
            public const string ActivityLogState = "ActivityLogState";
        }
    }
}
