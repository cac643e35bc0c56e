/*
 * Wraps Newtonsoft.Json to turn objects into JSON strings and back, plus one BinaryFormatter read
 * and a UTF-8 encoder. Each call builds its own serializer with default settings and keeps nothing
 * between calls, so the members are independent of one another. The typed readers cast with as, so
 * a result of the wrong shape comes back as null rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace ObleTia
{
    public class JsonHelp
    {
        /// <summary>
        /// 从一个Object 创建一个 JSON 格式 的  字符串
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static string SerializeObject(object o)
        {
            string t = Newtonsoft.Json.JsonConvert.SerializeObject(o);
            return t;
        }
        /// <summary>
        /// 从一个Object 创建一个 JSON 格式的字符串
        /// 最后拼接一个
        /// ","
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public static string SerializeObjectEndAddComma(object o)
        {
            string t = Newtonsoft.Json.JsonConvert.SerializeObject(o);
            // The trailing comma lets several serialized objects be concatenated into one
            // comma-separated text.
            t = t + ",";
            return t;
        }

        /// <summary>  
        /// 将指定字符串转换成UTF8编码的字节数组  
        /// </summary>  
        /// <param name="value">字符串</param>  
        /// <returns>返回UTF8字节数组</returns>  
        public static byte[] StringToByte(string value)
        {
            return System.Text.Encoding.UTF8.GetBytes(value);
        }


        /// <summary>  
        /// 将c# 字节数组转换成对象  
        /// </summary>  
        /// <param name="Bytes"></param>  
        /// <returns></returns>  
        public static object BytesToObject(Byte[] Bytes)
        {
            using (MemoryStream ms = new System.IO.MemoryStream(Bytes))
            {
                // The bytes must hold a graph written by BinaryFormatter. The stream is disposed
                // when the using block ends.
                IFormatter formatter = new BinaryFormatter();
                return formatter.Deserialize(ms);
            }
        }

        public static List<T> DeserializeJsonToListAddSquareBracket<T>(string json) where T : class
        {
            // Wrapping the input in brackets makes comma-separated objects such as {"a":1},{"a":2}
            // parse as a two-element list.
            json = "[" + json + "]" ;
            Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
            StringReader sr = new StringReader(json);
            object o = serializer.Deserialize(new Newtonsoft.Json.JsonTextReader(sr), typeof(List<T>));
            // as yields null instead of throwing when the parsed result is not a List<T>.
            List<T> list = o as List<T>;
            return list;
        }

        public static T DeserializeJsonToObject<T>(string json) where T : class
        {
            Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
            StringReader sr = new StringReader(json);
            object o = serializer.Deserialize(new Newtonsoft.Json.JsonTextReader(sr), typeof(T));
            // The where T : class constraint is what allows as here; a result that is not a T
            // becomes null.
            T obj = o as T;
            return obj;
        }

        /// <summary>
        /// Expects a JSON array as it stands, with no brackets added.
        /// </summary>
        public static List<T> DeserializeJsonToList<T>(string json) where T : class
        {
            Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
            StringReader sr = new StringReader(json);
            object o = serializer.Deserialize(new Newtonsoft.Json.JsonTextReader(sr), typeof(List<T>));
            List<T> list = o as List<T>;
            return list;
        }

        /// <summary>
        /// 字典转换为JSON
        /// </summary>
        /// <param name="Dic">字典对象</param>
        /// <returns>JSON字符串</returns>
        public string DictionaryToJson(Dictionary<string, string> Dic)
        {
            // This is an instance method, unlike the rest of the class, so a JsonHelp object is
            // needed to call it.
            return Newtonsoft.Json.JsonConvert.SerializeObject(Dic);
        }

        /// <summary>
        /// The second argument only supplies the target type, which lets JSON be read into an
        /// anonymous type; its values are not used.
        /// </summary>
        public static T DeserializeAnonymousType<T>(string json, T anonymousTypeObject)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeAnonymousType<T>(json, anonymousTypeObject);
        }
    }
}
