/*
 * Converts a store price in a local currency into US dollars, using a fixed table of rates keyed
 * by currency code. The conversion is one lookup and one multiplication. A code missing from the
 * table leaves the price unchanged. The rates are constants, so they do not follow later market
 * changes.
 */
using System;
using Com.LuisPedroFonseca.ProCamera2D.TopDownShooter;
using UnityEngine;
using UnityEngine.Purchasing;
using Random = UnityEngine.Random;
using System.Collections.Generic;

/// <summary>
/// Static helper with no state other than the rate table.
/// </summary>
public static class IAPHelper
{
    /// <summary>
    /// Each value is the number of US dollars in one unit of the keyed currency, so USD maps to 1.
    /// The keys are matched exactly, so they must be the upper-case three-letter codes used here.
    /// The dictionary is public and can be changed, so any edit made at runtime affects every later
    /// conversion.
    /// </summary>
    public static Dictionary<string, float> CurrencyConverterTable = new Dictionary<string, float>
    {
        {"USD", 1f},
        {"EUR", 1.1286681f},
        {"GBP", 1.2967019f},
        {"INR", 0.0138539f},
        {"AUD", 0.7197684f},
        {"CAD", 0.7549353f},
        {"SGD", 0.7239471f},
        {"CHF", 0.9917037f},
        {"MYR", 0.2383551f},
        {"JPY", 0.0087865f},
        {"CNY", 0.1438368f},
        {"NZD", 0.6778289f},
        {"THB", 0.0302871f},
        {"HUF", 0.0034958f},
        {"AED", 0.2722941f},
        {"HKD", 0.1276745f},
        {"MXN", 0.048711f},
        {"ZAR", 0.0695121f},
        {"PHP", 0.018829f},
        {"SEK", 0.1098274f},
        {"IDR", 6.76e-05f},
        {"SAR", 0.2666667f},
        {"BRL", 0.2628877f},
        {"TRY", 0.1829438f},
        {"KES", 0.0097441f},
        {"KRW", 0.0008807f},
        {"EGP", 0.0556748f},
        {"IQD", 0.0008389f},
        {"NOK", 0.1172652f},
        {"KWD", 3.2853563f},
        {"RUB", 0.0147277f},
        {"DKK", 0.1512617f},
        {"PKR", 0.0075104f},
        {"ILS", 0.2707394f},
        {"PLN", 0.2629491f},
        {"QAR", 0.2747253f},
        {"XAU", 1201.1985f},
        {"OMR", 2.6007802f},
        {"COP", 0.0003137f},
        {"CLP", 0.0014505f},
        {"TWD", 0.0323287f},
        {"ARS", 0.0277635f},
        {"CZK", 0.0434696f},
        {"VND", 4.29e-05f},
        {"MAD", 0.1046401f},
        {"JOD", 1.4104372f},
        {"BHD", 2.6595745f},
        {"XOF", 0.0017206f},
        {"LKR", 0.0056718f},
        {"UAH", 0.0358257f},
        {"NGN", 0.0027549f},
        {"TND", 0.3423869f},
        {"UGX", 0.0002683f},
        {"RON", 0.2423515f},
        {"BDT", 0.0119288f},
        {"PEN", 0.2958967f},
        {"GEL", 0.3700726f},
        {"XAF", 0.0017206f},
        {"FJD", 0.4702714f},
        {"VEF", 0.1001252f},
        {"VES", 0.0153001f},
        {"BYN", 0.4669969f},
        {"HRK", 0.1520389f},
        {"UZS", 0.0001209f},
        {"BGN", 0.5770789f},
        {"DZD", 0.0084061f},
        {"IRR", 2.38e-05f},
        {"DOP", 0.0200388f},
        {"ISK", 0.0080434f},
        {"XAG", 13.962289f},
        {"CRC", 0.0016086f},
        {"SYP", 0.0019417f},
        {"LYD", 0.7174129f},
        {"JMD", 0.007896f},
        {"MUR", 0.0289602f},
        {"GHS", 0.2046528f},
        {"AOA", 0.0032227f},
        {"UYU", 0.0306302f},
        {"AFN", 0.0131612f},
        {"LBP", 0.0006633f},
        {"XPF", 0.0094582f},
        {"TTD", 0.1485051f},
        {"TZS", 0.0004363f},
        {"ALL", 0.0090581f},
        {"XCD", 0.3700542f},
        {"GTQ", 0.1297479f},
        {"NPR", 0.0086183f},
        {"BOB", 0.1447142f},
        {"ZWD", 0.0027632f},
        {"BBD", 0.5f},
        {"CUC", 1f},
        {"LAK", 0.0001175f},
        {"BND", 0.7239471f},
        {"BWP", 0.0929186f},
        {"HNL", 0.0415704f},
        {"PYG", 0.0001684f},
        {"ETB", 0.0359f},
        {"NAD", 0.0695121f},
        {"PGK", 0.3051922f},
        {"SDG", 0.0209997f},
        {"MOP", 0.1239558f},
        {"NIO", 0.0310864f},
        {"BMD", 1f},
        {"KZT", 0.0026775f},
        {"PAB", 1f},
        {"BAM", 0.5770789f},
        {"GYD", 0.0047801f},
        {"YER", 0.0039953f},
        {"MGA", 0.000277f},
        {"KYD", 1.2194903f},
        {"MZN", 0.0163219f},
        {"RSD", 0.0095421f},
        {"SCR", 0.0733275f},
        {"AMD", 0.0020463f},
        {"SBD", 0.1242199f},
        {"AZN", 0.5892706f},
        {"SLL", 0.0001187f},
        {"TOP", 0.4436773f},
        {"BZD", 0.4959151f},
        {"MWK", 0.0013746f},
        {"GMD", 0.0201691f},
        {"BIF", 0.0005562f},
        {"SOS", 0.0017391f},
        {"HTG", 0.013785f},
        {"GNF", 0.0001106f},
        {"MVR", 0.0647878f},
        {"MNT", 0.0003898f},
        {"CDF", 0.0006201f},
        {"STN", 0.0463885f},
        {"TJS", 0.1061617f},
        {"KPW", 0.001111f},
        {"MMK", 0.000623f},
        {"LSL", 0.0695121f},
        {"LRD", 0.0063309f},
        {"KGS", 0.0143169f},
        {"GIP", 1.2967019f},
        {"XPT", 836.16254f},
        {"MDL", 0.0586886f},
        {"CUP", 0.0377358f},
        {"KHR", 0.0002492f},
        {"MKD", 0.018336f},
        {"VUV", 0.0088268f},
        {"MRU", 0.027894f},
        {"ANG", 0.5587751f},
        {"SZL", 0.0695121f},
        {"CVE", 0.0102355f},
        {"SRD", 0.1341276f},
        {"XPD", 1110.7854f},
        {"SVC", 0.1142857f},
        {"BSD", 1f},
        {"XDR", 1.3810337f},
        {"RWF", 0.0011329f},
        {"AWG", 0.5586592f},
        {"DJF", 0.0056242f},
        {"BTN", 0.0138539f},
        {"KMF", 0.0022942f},
        {"WST", 0.3848646f},
        {"SPL", 6f},
        {"ERN", 0.0666667f},
        {"FKP", 1.2967019f},
        {"SHP", 1.2967019f},
        {"JEP", 1.2967019f},
        {"TMT", 0.2855761f},
        {"TVD", 0.7197684f},
        {"IMP", 1.2967019f},
        {"GGP", 1.2967019f},
        {"ZMW", 0.0843323f}
    };

    //convert 
    public static float ConvertLocalizedPriceToDolarPrice(string currencyCode, float localizedPrice)
    {
        // Price conversion works in float, so very small rates keep only about seven significant
        // digits.
        float conversionRate = 1.0f;

        // TryGetValue sets conversionRate to 0 when the code is absent, and a null currencyCode
        // throws an ArgumentNullException here.
        bool found = CurrencyConverterTable.TryGetValue(currencyCode, out conversionRate);

        if (!found)
        {
            // Resets the rate to 1 because a miss would otherwise leave it at 0 and turn every
            // unknown-currency price into 0.
            conversionRate = 1.0f;
        }

        // For example, a price of 10 EUR gives 10 × 1.1286681 = 11.286681 dollars. An unknown code
        // such as "XYZ" returns 10 unchanged.
        float dolarPrice = localizedPrice * conversionRate;

        return dolarPrice;

    }
}
