/// <summary>
/// Lists the ordered steps of each initial-load stage as nested enums: login check, cloud save
/// load, config patching, local purchase schedule and announcements. Each enum ends with COUNT,
/// whose value equals the number of steps before it, e.g. CheckLoginEnum.COUNT is 2 and
/// PatchSystemProgressEnum.COUNT is 11. CheckLoginSystem passes COUNT as the progress total and
/// uses step names through ToString as progress messages, so a step added before COUNT raises the
/// total.
/// </summary>
public class InitialLoadConstant {
    public enum CheckLoginEnum {
        CHECK_LOGIN,
        CHECK_LOGIN_COMPLETE,

        COUNT,
    }

    public enum CloudSaveLoadProgressEnum {
        INIT_LOAD_CLOUD_SAVE,
        START_DOWNLOAD_PROGRESS,
        LOAD_FROM_LOCAL_DATA,
        APPLY_CLOUD_DATA_TO_CACHE,
        INIT_LOAD_CLOUD_COMPLETED,
        COUNT,
    }

    public enum PatchSystemProgressEnum {
        INIT_GAME_CONFIG,
        START_DOWNLOAD_PROGRESS,
        DOWNLOAD_REMOTE_CONFIG,
        DECRYPT_REMOTE_CONFIG,
        VALIDATE_REMOTE_CONFIG,
        SAVE_TO_LOCAL_CONFIG,
        START_LOAD_CONFIG_PROGRESS,
        LOAD_FROM_LOCAL_CONFIG,
        LOAD_DEFAULT_CONFIG,
        APPLY_CONFIG,
        INIT_GAME_CONFIG_COMPLETED,
        COUNT,
    }

    public enum IAPLocalScheduleLoadProgressEnum {
        INIT_LOCAL_IAP_SCHEDULE,
        LOAD_LOCAL_OFFER,
        LOAD_LEVEL_SCHEDULE,
        INIT_LOCAL_IAP_SCHEDULE_COMPLETED,
        COUNT,
    }

    public enum AnnouncementLoadProgressEnum {
        INIT_LOAD_ANNOUNCEMENT,
        START_CHECK_LOGIN,
        COMPLETE_CHECK_LOGIN,
        START_DOWNLOAD_TITLE_NEWS,
        COMPLETE_DOWNLOAD_TITLE_NEWS,
        EXTRACT_TITLE_NEWS,
        CREATE_ANNOUNCEMENT_DATA,
        LOAD_FROM_LOCAL_ANNOUNCEMENT,
        FILTER_ANNOUNCEMENT,
        APPLY_ANNOUNCEMENT_CACHE,
        INIT_LOAD_ANNOUNCEMENT_COMPLETE,
        COUNT
    }
}
