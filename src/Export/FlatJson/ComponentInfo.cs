/*
 * Writes each entity that a StaticDB returns to a file as one indented JSON array, and reads
 * component entries back by the type name recorded with them. Persist hand-writes each entity's
 * Id, Name, tracker, tags and component list into a memory buffer. Each component goes through
 * Json.NET as a ComponentInfo pair of type name and data, RemoveIsset strips any "__isset" object
 * property from that output, and Copy re-indents it into the entity buffer. Each finished entity
 * is then copied to the file one tab deeper. On reading, ComponentInfoConverter resolves TypeName
 * with Type.GetType and converts Data to that concrete type.
 */
using System;
using System.Linq;
using PRIDEREN.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Debug = UnityEngine.Debug;

namespace Export.FlatJson
{
    public class ComponentInfoConverter : JsonConverter
    {
        /// <summary>
        /// Holds the open generic JToken.ToObject&lt;T&gt;(), looked up once. Passing an empty Type
        /// array picks the overload with no parameters rather than ToObject(Type).
        /// </summary>
        private static System.Reflection.MethodInfo _toObject;
        
        static ComponentInfoConverter()
        {
            _toObject = typeof(JToken).GetMethod("ToObject", new Type[0]);
        }

        /// <summary>
        /// Expects an object with a TypeName string and a Data token, which is what WriteJson
        /// produces. The named type must resolve through Type.GetType, and the converted value must
        /// implement IComponent, because ComponentInfo reads the runtime type of its data at once.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken jToken = JToken.Load(reader);

            string typeName = (string)jToken.SelectToken("TypeName");

            Type type = Type.GetType(typeName);

            jToken = jToken.SelectToken("Data");

            // Closes ToObject<T> on the resolved type and invokes it on the Data token, so the
            // component is built as its concrete type rather than as the interface.
            object data = _toObject.MakeGenericMethod(new [] {type}).Invoke(jToken, null);

            return new ComponentInfo(data as IComponent);
        }

        /// <summary>
        /// Writes TypeName before Data, the two keys ReadJson reads back. Data goes through the
        /// caller's serializer, so it is written with its runtime type's members.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            ComponentInfo ci = (ComponentInfo) value;

            writer.WriteStartObject();

            writer.WritePropertyName("TypeName");
            writer.WriteValue(ci.TypeName);

            writer.WritePropertyName("Data");
            serializer.Serialize(writer, ci.Data);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Matches ComponentInfo exactly, not types derived from it.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return typeof(ComponentInfo) == objectType;
        }
    }

    /// <summary>
    /// The attribute routes every ComponentInfo through ComponentInfoConverter, including each
    /// element of the array that ComponentsConverter reads.
    /// </summary>
    [JsonConverter(typeof(ComponentInfoConverter))]
    public class ComponentInfo
    {
        [JsonProperty(Order = 0)]
        public string TypeName;
        [JsonProperty(Order = 1)]
        public IComponent Data;

        /// <summary>
        /// TypeName is taken from the data's runtime type, so data must not be null.
        /// </summary>
        public ComponentInfo(IComponent data)
        {
            Data = data;
            TypeName = Data.GetType().FullName;
        }
    }

    /// <summary>
    /// Reads a JSON array into ComponentInfo[], and each element goes through
    /// ComponentInfoConverter. CanConvert accepts any type, and writing through this converter
    /// throws NotSupportedException.
    /// </summary>
    public class ComponentsConverter : JsonConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            ComponentInfo[] components = serializer.Deserialize<ComponentInfo[]>(reader); 
            return components;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override bool CanConvert(Type objectType)
        {
            return true; 
        }
    }

    public static class SerializationBackend
    { 
        /// <summary>
        /// Output shape is "[", then each entity object separated by a comma and newline, then "]".
        /// buffer holds the entity being built and tmpBuffer holds one serialized component.
        /// </summary>
        public static void Persist(StaticDB staticDb, string path)
        {
            staticDb.Init(true, true);

            // Reused for every entity's tag list; its Length is reset before each use.
            var tempStringBuilder = new System.Text.StringBuilder(); 

            using (var destination = new System.IO.FileStream(path, System.IO.FileMode.Create))
            using (var buffer = new System.IO.StreamWriter(new System.IO.MemoryStream()))
            using (var tmpBuffer = new System.IO.StreamWriter(new System.IO.MemoryStream()))
            {
                // Indented output supplies the newlines that Copy uses to re-indent each
                // component.
                JsonTextWriter jsonWriter = new JsonTextWriter(tmpBuffer);
                
                jsonWriter.Formatting = Formatting.Indented;
                
                JsonSerializer jsonSerializer = new JsonSerializer();

                int offset;

                destination.WriteByte((byte)'['); 
                destination.WriteByte((byte)'\n'); 
                
                // The comma is written before every entity except the first, so the array has no
                // trailing comma.
                bool first = true;
                
                foreach (var entity in staticDb.GetEntities())
                {
                    // Rewinding without SetLength leaves the previous entity's bytes in place. The
                    // offset measured at the end marks where this entity stops, so those stale
                    // bytes are never copied.
                    buffer.BaseStream.Position = 0; 
                    tmpBuffer.BaseStream.Position = 0;
                    
                    if (first)
                    {
                        first = false;
                    }
                    else 
                    {
                        destination.WriteByte((byte)',');
                        destination.WriteByte((byte)'\n');
                    } 

                    buffer.WriteLine("{");
                    // Values go in with string.Format after JSON escaping, so a quote, backslash
                    // or newline in Id, Name or the tracker keeps the JSON valid.
                    buffer.Write(string.Format("\t\"Id\":\"{0}\",\n", JsonEscape(entity.Id)));
                    buffer.Write(string.Format("\t\"Name\":\"{0}\",\n", JsonEscape(entity.Name)));
                    buffer.Write(string.Format("\t\"MixpanelTracker\":\"{0}\",\n", JsonEscape(entity.MixpanelTracker)));

                    // Tags are written only when the list is non-null and non-empty; otherwise the
                    // key is absent.
                    if (entity.Tags != null && entity.Tags.Any())
                    {
                        tempStringBuilder.Length = 0; 

                        string border = string.Empty; 

                        // border is empty before the first tag and a comma after it, so tags a and
                        // b become "a","b".
                        for (int i = 0; i < entity.Tags.Count; i++)
                        {
                            tempStringBuilder.Append(border);

                            tempStringBuilder.AppendFormat("\"{0}\"", JsonEscape(entity.Tags[i]));

                            border = ",";
                        }

                        buffer.Write(string.Format("\t\"Tags\":[{0}],\n", tempStringBuilder));
                    }

                    buffer.Write("\t\"Components\":\n");
                    buffer.Write("\t[\n");

                    // Flushes the writer so the header bytes reach the MemoryStream before Copy
                    // appends raw bytes directly after them.
                    buffer.Flush();

                    bool firstComponent = true;

                    var components = entity.GetComponents();

                    if (components != null && components.Any())
                    {

                        foreach (var component in components)
                        {
                            // Each component starts at position 0 of tmpBuffer, and only its first
                            // offset bytes are used.
                            tmpBuffer.BaseStream.Position = 0;
                            jsonSerializer.Serialize(jsonWriter, new ComponentInfo(component));
                            tmpBuffer.Flush();

                            // offset is the byte length of this component's JSON. RemoveIsset
                            // compacts it in place and returns the shorter length.
                            offset = (int)tmpBuffer.BaseStream.Position;
                            tmpBuffer.BaseStream.Position = 0;
                            offset = RemoveIsset(tmpBuffer.BaseStream as System.IO.MemoryStream, offset);

                            if (firstComponent)
                            {
                                firstComponent = false;
                            }
                            else
                            {
                                buffer.Write(",\n");
                            }

                            // The pending comma must reach the stream before raw bytes are
                            // appended to it. Two tabs nest the component inside the entity's
                            // Components array.
                            buffer.Flush();
                            Copy(tmpBuffer.BaseStream, buffer.BaseStream, offset, 2); 
                            
                        }
                    }

                    buffer.WriteLine("\n\t]");
                    buffer.Write("}");

                    buffer.Flush();
                    // Entity length in bytes. Copying with one tab adds a tab after each newline,
                    // so a component line "\t\t{" lands in the file as "\t\t\t{".
                    offset = (int)buffer.BaseStream.Position;
                    buffer.BaseStream.Position = 0;
                    Copy(buffer.BaseStream, destination, offset, 1);
                }
                destination.WriteByte((byte)'\n');  
                destination.WriteByte((byte)']');  
                }
        }

        /// <summary>
        /// Returns the value's text escaped for use inside a JSON string, without the quotes.
        /// </summary>
        private static string JsonEscape(object value)
        {
            // Example: a"b becomes the JSON literal "a\"b", and dropping its first and last
            // characters leaves a\"b. Convert.ToString turns null into an empty string.
            string quoted = JsonConvert.ToString(Convert.ToString(value));
            return quoted.Substring(1, quoted.Length - 2);
        }

        /// <summary>
        /// Rewrites the first length bytes of the stream's buffer onto themselves, reading at i and
        /// writing at head, and returns the new length. Any "__isset" key is skipped together with
        /// the object after it and one comma that follows. Example: `"a": 1,\n  "__isset": {...},\n
        /// "b": 2` becomes `"a": 1,\n  "b": 2`.
        /// </summary>
        static int RemoveIsset(System.IO.MemoryStream source, int length)
        {
            int head = 0;
            var buffer = source.GetBuffer();

            for (int i = 0; i < length; i++)
            {
                // On a match, head moves back over the whitespace before the key, so only that
                // whitespace is dropped.
                if (LookaheadIsset(buffer, i))
                {
                    while (buffer[--head] == ' ' || buffer[head] == '\n' || buffer[head] == '\r' || buffer[head] == '\t')
                    {
                    }
                    // head has stopped on the last non-whitespace byte already written; the
                    // increment keeps that byte.
                    head++;

                    // Moves i past the matching closing brace, then past a comma if one follows.
                    i = SeekEndOfObject(buffer, i) + 1; 
                    if (buffer[i] == ',')
                        i++; 
                }

                if (i == -1)
                {
                    return -1; 
                }

                buffer[head++] = buffer[i]; 
            }

            return head; 
        }

        /// <summary>
        /// True when the nine bytes at position spell the quoted key "__isset".
        /// </summary>
        static bool LookaheadIsset(byte[] buffer, int position)
        {
            if (buffer[position] == '"' &&
                buffer[position + 1] == '_' &&
                buffer[position + 2] == '_' &&
                buffer[position + 3] == 'i' &&
                buffer[position + 4] == 's' &&
                buffer[position + 5] == 's' &&
                buffer[position + 6] == 'e' &&
                buffer[position + 7] == 't' &&
                buffer[position + 8] == '"')
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the first '{' at or after position, then counts nesting from depth 1. It returns
        /// the index of the '}' that brings depth to 0, or -1 if the buffer ends first. Example: in
        /// {"a":{}} the inner pair takes depth to 2 and back to 1, and the outer '}' is returned.
        /// </summary>
        static int SeekEndOfObject(byte[] buffer, int position)
        {
            int index = position;

            for (; index < buffer.Length; index++)
            {
                if (buffer[index] == '{')
                {
                    break; 
                }
            }

            index++; 

            int depth = 1;

            for (; index < buffer.Length; index++)
            {
                if (buffer[index] == '{')
                {
                    depth++;
                }
                if(buffer[index] == '}')
                {
                    depth--;
                }

                if (depth == 0)
                {
                    return index;
                }
            }

            return -1; 
        }

        /// <summary>
        /// Writes indent tabs, then copies length bytes from the source's current position. After
        /// every newline except one in the last byte it writes indent tabs again, so each copied
        /// line gains the same indent. Example: with indent 2, "{\n}" becomes two tabs, "{", a
        /// newline, two tabs and "}".
        /// </summary>
        static void Copy(System.IO.Stream source, System.IO.Stream destination, int length, int indent)
        { 
            for (int i = 0; i < indent; i++)
            {
                destination.WriteByte((byte)'\t');
            }

            for (int i = 0; i < length; i++)
            {
                var chr = source.ReadByte(); 
                if (chr == '\n' && i != length - 1)
                {
                    destination.WriteByte((byte)'\n');

                    for (int j = 0; j < indent; j++)
                    {
                        destination.WriteByte((byte)'\t');
                    }
                    continue; 
                }
                destination.WriteByte((byte)chr);
            }
        }
    }
}
