/*
 * Thin Json.NET wrapper that turns a T into JSON text and back.
 */
using Newtonsoft.Json;

namespace Base.Helpers
{
    public class ObjetoHelper<T>
    {
        public string SerializeObject(T objeto) => JsonConvert.SerializeObject(objeto);

        public T DeserializeObject(string texto) => JsonConvert.DeserializeObject<T>(texto);
    }
}
