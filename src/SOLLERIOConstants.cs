/// <summary>
/// Holds string constants for resource paths, reward title keys and scene names, grouped by use in
/// nested classes. Most values are built at compile time by joining a root prefix with a suffix, so
/// changing a root moves every path under it. GAMEPLAY is compared with the active scene's name at
/// runtime, so the scene names must match the scene assets exactly.
/// </summary>
public class SOLLERIOConstants {
    public class RewardTitle {

        private const string RewardTitlePrefix = "UI-new/";

        /// <summary>
        /// Example: ThankYouForYourPurchase is "UI-new/modal/notif-IAP-success".
        /// </summary>
        public const string ThankYouForYourPurchase = RewardTitlePrefix + "modal/notif-IAP-success";
        public const string ConnectionSuccessful = RewardTitlePrefix + "window/title/connect";
        public const string Reward = RewardTitlePrefix + "reward/window/title";
        public const string ThanksForWatching =  RewardTitlePrefix + "window/title/watch";
        public const string DailyReward =  RewardTitlePrefix + "window/title/daily";
    }

    public class RemoteAssetsConfigsPath {
        private const string ROOT = "Global Settings/Remote-Assets-Configs/";
        
        public const string PRODUCTION = ROOT + "production-config";
        public const string STAGING = ROOT + "staging-config";
        public const string SANDBOX = ROOT + "sandbox-config";
    }
    
    public class DevelopmentRes {
        public const string DistributionRoot = "/@@-SOLLERIO/00-Distribution/";
        public const string DevelopmentRoot = "/@@-SOLLERIO/01-Dev/";
        /// <summary>
        /// RuntimeRes repeats the folders under this Resources root, so "Global Settings/" here and
        /// in RuntimeRes must change together.
        /// </summary>
        public const string ResRoot = DistributionRoot + "Resources/";
        public const string DefaultAppConfigFolder = ResRoot + "Global Settings/";
        /// <summary>
        /// Gives "/@@-SOLLERIO/00-Distribution/Resources/Data/Hashed-Levels/".
        /// </summary>
        public const string HashedDefaultMatchThreeLevelsFolder = ResRoot + "Data/Hashed-Levels/";
        public const string DataFolder = ResRoot + "Data/";
        public const string SortedLevelsFolder = DistributionRoot + "LevelBank/SortedLevels/";
        public const string OriginalLevelsFolder = DistributionRoot + "LevelBank/OriginalLevels/";
    }

    public class RuntimeRes {
        public const string AppConfigFolder = "Global Settings/";
        /// <summary>
        /// Gives "Global Settings/appConfig", matching the appConfig entry under
        /// DefaultAppConfigFolder.
        /// </summary>
        public const string AppConfig = AppConfigFolder + "appConfig";
        public const string HashedDefaultLevelFolder = "Data/Hashed-Levels/";
    }

    public class Scenes {
        public class Productions {
            /// <summary>
            /// Folder of the production scenes; the names below carry no path or extension.
            /// </summary>
            public const string PATH = "Assets/@@-SOLLERIO/00-Distribution/00-Scenes/";
            
            public const string DISCLAIMER =  "01-Disclaimer";
            public const string SPLASH =  "02-Splash";
            public const string LOADING =  "03-Loading";
            public const string ENVIRONMENT =  "04-Environment";
            public const string GAMEPLAY =  "05-Match-Three";
            public const string MAIN_MENU_EVENT =  "06-Periodic-Challenge-Menu";
            public const string GAMEPLAY_EVENT =  "07-Match-Three-Event";
        }

        public class Developments {
            public const string PATH = "Assets/@@-SOLLERIO/01-Dev/00-Dev-Scenes/";
            /// <summary>
            /// Gives "Assets/@@-SOLLERIO/01-Dev/00-Dev-Scenes/App-Setups/".
            /// </summary>
            public const string PATH_APP_SETUPS = PATH + "App-Setups/";

            public const string APP_SETUP = "App-Dev-Setup";
            public const string ANNOUNCEMENT_DATE_SETTER = "Announcement Date Setter";
            public const string CHOOSE_LEVEL = "Choose Level";
        }
    }
}
