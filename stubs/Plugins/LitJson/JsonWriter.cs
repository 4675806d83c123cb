// Stand-in for LitJson's JsonWriter: what registered exporters call, written through Newtonsoft's writer.
namespace LitJson
{
    public class JsonWriter
    {
        readonly Newtonsoft.Json.JsonWriter m_writer;

        internal JsonWriter(Newtonsoft.Json.JsonWriter writer)
        {
            m_writer = writer;
        }

        public void Write(double number)
        {
            m_writer.WriteValue(number);
        }
    }
}
