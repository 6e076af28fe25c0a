/*
 * Contract for turning objects into JSON text and back into a given type.
 */
namespace Root
{
    public interface IJsonService
    {
        string ToJson(object obj);
        T      FromJson<T>(string json);
    }
}
