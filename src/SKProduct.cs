/// <summary>
/// A store product as the native StoreKit bridge describes it in JSON (IAPUtils).
/// </summary>
public class SKProduct
{
}
