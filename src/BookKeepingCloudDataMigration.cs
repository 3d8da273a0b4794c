/// <summary>
/// Shared store for the migration source id; IsUserLoggedIn means it is non-empty.
/// </summary>
public class BookKeepingCloudDataMigration
{
    public string lastLoggedInUserId;
        
    public bool IsUserLoggedIn => !string.IsNullOrEmpty(lastLoggedInUserId);
}
