// Stand-in for Polenter.Serialization.SharpSerializer, which the registry here does not serve.
// A small working replacement with the three members the game calls: it hands the work on to Newtonsoft.Json,
// writing the type names so that Deserialize gives back an object of the saved type. The data is always
// written as JSON text, whatever the binary flag says.
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace Polenter.Serialization
{
    /// <summary>
    /// Saves the public properties of an object, with its type, to a stream and reads them back.
    /// </summary>
    public sealed class SharpSerializer
    {
        private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.All,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        });

        public SharpSerializer(bool binarySerialization)
        {
        }

        public void Serialize(object data, Stream stream)
        {
            using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false), 1024, true))
            {
                serializer.Serialize(writer, data);
            }
        }

        public object Deserialize(Stream stream)
        {
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8, false, 1024, true))
            {
                return serializer.Deserialize(new JsonTextReader(reader));
            }
        }
    }
}
