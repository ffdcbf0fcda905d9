/*
 * Turns objects into JSON text and back through LitJson's JsonMapper.
 */
using LitJson;

public class JsonUtil
{
    public static string toJson(object obj)
    {
        return JsonMapper.ToJson(obj);
    }

    public static T fromJson<T>(string json)
    {
        return JsonMapper.ToObject<T>(json);
    }
}
