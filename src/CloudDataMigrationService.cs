/*
 * Ties login events to a user data migration. Each Cotc login records the gamer that was already
 * set as the source id, then switches the wrapper to the new gamer. A TTAuth logout arms a flag so
 * that the next TTAuth login migrates from the recorded id. MigrateUserData needs Initialize to
 * have run, because the wrapper is created there.
 */
using System;
using Fentaza.Auth;
using Fentaza.Auth.Cotc;
using Zenject;

public class CloudDataMigrationService : IInitializable, IDisposable
{
    [Inject]
    private BookKeepingCloudDataMigration bookKeepingCloudDataMigration;

    private CotcCloudDataMigration cotcCloudDataMigration;

    private bool isLogout;

    public bool IsInitialized => cotcCloudDataMigration != null && cotcCloudDataMigration.Initialized;

    public void Initialize()
    {
        cotcCloudDataMigration = new CotcCloudDataMigration();
        CotcService.OnLoggedIn += CotcService_OnLoggedIn;
        TTAuth.OnLoginE += TTAuth_OnLoginE;
        TTAuth.OnLogoutE += TTAuth_OnLoggedOut;
    }

    public void Dispose()
    {
        CotcService.OnLoggedIn -= CotcService_OnLoggedIn;
        TTAuth.OnLoginE -= TTAuth_OnLoginE;
        TTAuth.OnLogoutE -= TTAuth_OnLoggedOut;
    }

    private void CotcService_OnLoggedIn(CotcSdk.Gamer gamer, bool isResumeSession)
    {
        // Only a gamer set by an earlier login is recorded, so the first login leaves the source
        // id unchanged.
        if (cotcCloudDataMigration.gamer != null)
        {
            bookKeepingCloudDataMigration.lastLoggedInUserId = cotcCloudDataMigration.gamer.GamerId;
        }

        cotcCloudDataMigration.Init(gamer);
    }

    private void TTAuth_OnLoginE()
    {
        // A login with no logout before it does not migrate anything.
        if (isLogout)
        {
            MigrateUserData();
            isLogout = false;
        }
    }

    private void TTAuth_OnLoggedOut()
    {
        isLogout = true;
    }

    public void MigrateUserData(Action<string> onSuccess = null, Action<string> onError = null)
    {
        cotcCloudDataMigration.MigrateUserData(bookKeepingCloudDataMigration.lastLoggedInUserId, onSuccess,onError);
    }
}
