using Newtonsoft.Json;

/// <summary>
/// JSON helpers over Newtonsoft.Json for the server messages, local files and config tables.
/// </summary>
public class JsonUtil
{
	public static T DeserializeJsonToObject<T>(string json)
	{
		return JsonConvert.DeserializeObject<T>(json);
	}

	public static T DeserializeObject<T>(string json)
	{
		return DeserializeJsonToObject<T>(json);
	}

	public static string SerializeObject(object obj)
	{
		return JsonConvert.SerializeObject(obj);
	}
}
