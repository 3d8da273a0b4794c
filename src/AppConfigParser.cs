/*
 * Converts between JSON text and AppConfigUnified with Newtonsoft.Json. The same
 * ObscuredValueConverter is registered on both the read and write paths, so reading and writing go
 * through one converter.
 */
using Newtonsoft.Json;

public static class AppConfigParser
	{
		public static AppConfigUnified ParseJson(string jsonContent)
		{
            // With TypeNameHandling.None, any $type hints in the text are not used, and each
            // member is built as its declared type.
            var settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.None,
            };
            settings.Converters.Add(new Fentaza.Dreamscapes.ObscuredValueConverter());
            
        
            return JsonConvert.DeserializeObject<AppConfigUnified>(jsonContent, settings);
		}

		public static string ConvertToJSON(AppConfigUnified appConfig)
		{
            // With Auto, a $type entry is written only where a value's runtime type differs from
            // its declared type.
            var settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto,
            };
            settings.Converters.Add(new Fentaza.Dreamscapes.ObscuredValueConverter());
            
        
			return JsonConvert.SerializeObject(appConfig, settings);
		}

	}
