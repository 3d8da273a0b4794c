/// <summary>
/// The store purchase service of the offer widgets. The widgets only hold it: purchases go
/// through the shop windows.
/// </summary>
public class IAPService
{
}
