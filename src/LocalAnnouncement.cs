/*
 * An announcement that also reads a per-language map of local image paths from its JSON.
 */
using Newtonsoft.Json.Linq;

public class LocalAnnouncement : Announcement {
    protected JToken imageLocalPath;

    public LocalAnnouncement(string json) : base(json){
        JObject jObject = JObject.Parse(json);

        imageLocalPath = jObject["imageLocalPath"];
    }
    
    public string GetLocalizedImageLocalPath(string activeLanguageCode = "") {
        // For {"en":"a.png","fr":"b.png"}, "fr" returns "b.png", and a null or empty code returns
        // "a.png".
        string languageCode = string.IsNullOrEmpty(activeLanguageCode) ? "en" : activeLanguageCode;
        return imageLocalPath[languageCode].ToObject<string>();
    }

    public override string ToString() {
        // Appends the English image path to the base text.
        string super = base.ToString();
        string compile = "localImagePath = {0}"; 
        string interpolate = string.Format(compile,
            GetLocalizedImageLocalPath(string.Empty)
        );
        return super + interpolate;
    }
}
