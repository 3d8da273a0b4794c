/*
 * Supported languages, each tagged with a StringValue attribute that holds its code.
 */
using CodeBureau;

namespace Fentaza.Dreamscapes
{
    public enum LocalizationLang
    {
        /// <summary>
        /// debug is the zero default, and its tag is not a locale code.
        /// </summary>
        [StringValue("Debug")]
        debug,
        /// <summary>
        /// This is the only region-qualified code; the others are bare language codes.
        /// </summary>
        [StringValue( "en-US" )]
        en_US,
        [StringValue("zh")]
        zh,
        [StringValue("id")]
        id,
        [StringValue("de")]
        de,
        [StringValue("es")]
        es,
        [StringValue("fr")]
        fr,
        [StringValue("it")]
        it
    }
}
