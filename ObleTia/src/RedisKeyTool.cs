/*
 * Caches JSON-serialized objects in a Redis server on the local machine through one lazily created
 * StackExchange.Redis multiplexer. Every operation goes through Instance, which builds the
 * connection under a lock on first use, and then through GetDatabase. Values are written with
 * Serialize, which turns an object into UTF-8 JSON bytes, and read back with Deserialize. Some
 * methods catch exceptions, log them through XmlHelper and return a default, while others let them
 * reach the caller, so look-alike pairs such as Exists and IsSet differ only in error handling.
 * Publish/subscribe and the server lookups reuse the same shared multiplexer.
 */
using Newtonsoft.Json;
using StackExchange.Redis;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace ObleTia
{
    /// <summary>
    /// Redis键值对工具：
    /// 仅用于 远程控制 第三方平台的Key缓存使用：
    /// 使用skynet提供的key-value结构： 
    /// FFFFFF000048-00-  ==== 7.85
    /// </summary>
    public static class RedisKeyTool
    {
        /// <summary>
        /// abortConnect=false lets Connect return even when the server is down, with the library
        /// retrying in the background. allowAdmin=true is what permits FlushDatabase in
        /// Clear_All_Keys, and defaultDatabase=0 is the database GetDatabase returns. The timeouts
        /// are in milliseconds.
        /// </summary>
        private static readonly string Constr = "127.0.0.1:6379,allowAdmin=true,connectTimeout=15000,syncTimeout=5000,responseTimeout=15000,defaultDatabase=0,abortConnect=false,ssl=false,password=" + XmlHelper.Redis_Password;
        /// <summary>
        /// Guards the creation of _instance, so that concurrent first callers build only one
        /// multiplexer.
        /// </summary>
        private static object _locker = new object();
        /// <summary>
        /// Shared by every member, and null until Instance is first read.
        /// </summary>
        private static ConnectionMultiplexer _instance = null;

        public static ConnectionMultiplexer Instance
        {
            get
            {
                if (Constr.Length == 0)
                {
                    throw new Exception("连接字符串未设置！");
                }
                //如果实例为空
                if (_instance == null)
                {
                    // The null test is repeated inside the lock, so a thread that waited while
                    // another thread created the multiplexer reuses it instead of connecting
                    // again.
                    lock (_locker)
                    {
                        //连接被断开时，重新创建
                        if (_instance == null || !_instance.IsConnected)
                        {
                            _instance = ConnectionMultiplexer.Connect(Constr);
                            //注册如下事件
                            _instance.ConnectionFailed += MuxerConnectionFailed;
                            _instance.ConnectionRestored += MuxerConnectionRestored;
                            _instance.ErrorMessage += MuxerErrorMessage;
                            _instance.ConfigurationChanged += MuxerConfigurationChanged;
                            _instance.HashSlotMoved += MuxerHashSlotMoved;
                            _instance.InternalError += MuxerInternalError;
                        }
                    }
                }
                return _instance;
            }
        }




        /// <summary>
        /// 获取IDataBase 使用相对多
        /// 
        /// 例如：
        /// IDatabase db = RedisKeyTool.GetDatabase();
        /// string result = db.StringGet("name");
        /// </summary>
        /// <returns></returns>
        public static IDatabase GetDatabase()
        {
            // Each call asks the shared multiplexer for the default database, which is 0 from the
            // connection string.
            return Instance.GetDatabase();
        }

        /// <summary>
        /// 获ObjectJsonValue值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public static T Get<T>(string key)
        {
            try
            {
                // A missing key converts to a null byte array, which Deserialize turns into
                // default(T). Any error, including JSON that does not fit T, is logged and also
                // yields default(T), so callers cannot tell a miss from a failure.
                return Deserialize<T>(GetDatabase().StringGet(key));
            }
            catch (Exception ex)
            {
                XmlHelper.Export_Log_Error("Redis Get<T> Exception: " + ex.Message);
                return default(T);
            }
        }   
        /// <summary>
        /// 通过Key 第三方平台 获取
        /// 返回
        /// [,,,]
        /// json格式. 数组
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="keyStr"></param>
        /// <returns></returns>
        public static T GetValue_With_Key<T>(string keyStr)
        {
            try
            {
                // Behaves like Get<T> apart from its log message. The stored value must be JSON of
                // T's shape, for example an array when T is a list type.
                return Deserialize<T>(GetDatabase().StringGet(keyStr));
            }
            catch (Exception ex)
            {
                XmlHelper.Export_Log_Error("GetValue_With_Key Exception: " + ex.Message);
                return default(T);
            }
        }

        /// <summary>
        /// 获取单个key的值
        /// </summary>
        /// <param name="key">Redis Key</param>
        /// <returns>值</returns>
        public static object Get(string key)
        {

                // There is no try/catch, so connection and JSON errors reach the caller. Reading
                // into object gives Json.NET's own types, such as a JObject for a JSON object or a
                // long for a whole number.
                return Deserialize<object>(GetDatabase().StringGet(key));

        }


        /// <summary>
        /// 保存单个key value
        /// </summary>
        /// <param name="key">Redis Key</param>
        /// <param name="value">保存的值</param>
        /// <param name="expireMinutes">过期时间(分钟)</param>
        /// <returns></returns>
        public static void Set(string key, object value, int expireMinutes = 0)
        {
            // A positive expireMinutes sets a time-to-live; zero or negative stores the value with
            // no expiry. Exceptions propagate to the caller.
            if (expireMinutes > 0)
            {
                GetDatabase().StringSet(key, Serialize(value), TimeSpan.FromMinutes(expireMinutes), When.Always, CommandFlags.None);
            }
            else
            {
                GetDatabase().StringSet(key, Serialize(value));
            }
        }
        

        /// <summary>
        /// 保存单个key-value
        /// 使用异步写入，假如发生异常及时的捕获，提示
        /// </summary>
        /// <param name="keyStr"></param>
        /// <param name="valueObj"></param>
        public static async void Set_Key_ObjectValue(string keyStr, object valueObj)
        {
            try
            {
                // Being async void, the method returns to its caller at this await, and the
                // write's completion cannot be awaited. Errors are logged here because nothing
                // outside could observe them.
                await GetDatabase().StringSetAsync(keyStr, Serialize(valueObj));
            }
            catch (Exception ex)
            {
                XmlHelper.Export_Log_Error("Set Redis Key-value Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// 保存单个key-value异步执行
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="expireMinutes"></param>
        public static async Task Set_Key_ObjectValue_Async(string key, object value, int expireMinutes = 0)
        {
            try
            {
                // Uses the same expiry rule as Set, but failures are logged and swallowed, so the
                // returned task completes without fault even when the write fails.
                if(expireMinutes > 0)
                {
                    await GetDatabase().StringSetAsync(key, Serialize(value), TimeSpan.FromMinutes(expireMinutes), When.Always, CommandFlags.None);
                }
                else
                {
                    await GetDatabase().StringSetAsync(key, Serialize(value));
                }
            }
            catch (Exception ex)
            {
                XmlHelper.Export_Log_Error("Set_Redis key_value_Async Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// 判断某个key是否存在
        /// </summary>
        /// <param name="key">Redis Key</param>
        /// <returns></returns>
        public static bool Exists(string key)
        {
            // Throws on connection errors, whereas IsSet and Is_Key_Exist log them and return
            // false.
            return GetDatabase().KeyExists(key);
        }
        /// <summary>
        /// 判断某个key  KEY 是否存在
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool IsSet(string key)
        {
            try
            {
                // A false result here can mean either an absent key or a failed call.
                return GetDatabase().KeyExists(key);
            }
            catch (Exception ex)
            {
                XmlHelper.Export_Log_Error("Redis IsSet(key) Exception: " + ex.Message);
                return false;
            }

        }
        /// <summary>
        /// 判断某个Key 是否存在
        /// </summary>
        /// <param name="keyStr"></param>
        /// <returns></returns>
        public static bool Is_Key_Exist(string keyStr)
        {
                try
                {
                    // Identical to IsSet apart from its log text.
                    return GetDatabase().KeyExists(keyStr);
                }
            catch (Exception ex)
            {
                XmlHelper.Export_Log_Error("Is_Key_Exist Exception: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 清理全部key
        /// </summary>
        public static void Clear_All_Keys()
        {
           
            try
            {
                // Reading Instance creates the connection if needed, after which the field is used
                // directly. GetEndPoints(true) returns only the configured endpoints, and
                // FlushDatabase without an argument clears the connection's default database on
                // each; this needs allowAdmin=true from the connection string.
                if(Instance != null)
                {
                    var endPoints = _instance.GetEndPoints(true);
                    foreach (var endPoint in endPoints)
                    {
                        var server = _instance.GetServer(endPoint);
                        server.FlushDatabase();
                    }
                    XmlHelper.Export_Log_Info("Clear all keys,Finish.");
                }
            }
            catch (Exception ex)
            {
                XmlHelper.Export_Log_Error("Clear_All_Keys Exception: " + ex.Message);
            }
        }
        /// <summary>
        /// 获取前缀  的所有Key
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="prefixKey"></param>
        /// <returns></returns>
        public static List<T> Get_Prefix_Keys<T>(string prefixKey)
        {
            List<T> list = new List<T>();
            list.Clear();
            // A null or empty prefix returns an empty list at once, instead of matching every key
            // with "*".
            if (string.IsNullOrEmpty(prefixKey))
                return list;
            try
            {
                if(Instance != null)
                {
                    // With no argument this includes endpoints discovered after connecting, not
                    // only the configured ones.
                    var endPoints = _instance.GetEndPoints();
                    foreach (var endPoint in endPoints)
                    {
                        var server = _instance.GetServer(endPoint);
                        // The pattern is the prefix plus "*", so "abc-" matches every key starting
                        // with "abc-". Glob characters inside the prefix keep their pattern
                        // meaning.
                        var keys = server.Keys(pattern: prefixKey + "*");
                        foreach (var key in keys)
                        {
                            // Each matched key costs a separate GET. A key deleted between the
                            // scan and the read adds default(T) to the list.
                            var item = Deserialize<T>(GetDatabase().StringGet(key));
                            list.Add(item);
                        }
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                XmlHelper.Export_Log_Error("Get_Prefix_Keys Exception: " + ex.Message);
                // Any failure discards the items already read and returns an empty list, so an
                // empty result can mean either no match or an error.
                list.Clear();
                return list;
            }
            
        }


        /// <summary>
        /// 移除指定ke
        /// key:  
        ///    FFFFFF000048-01-  ==== 7.85
        /// </summary>
        /// <param name="key">redis key</param>
        public static bool RemoveKey(string key)
        {
            try
            {
                // KeyDelete returns true only if the key existed and was removed; errors are
                // logged and also give false.
                return GetDatabase().KeyDelete(key);
            }
            catch (Exception ex)
            {
                XmlHelper.Export_Log_Error("Redis Remove key Exception: " + ex.Message);
                return false;
            }
            
        }

        /// <summary>
        /// 异步保存单个key value
        /// </summary>
        /// <param name="key">Redis Key</param>
        /// <param name="value">保存的值</param>
        /// <param name="expireMinutes">过期时间（分钟）</param>
        /// <returns></returns>
        public static async Task SetAsync(string key, object value, int expireMinutes = 0)
        {
            if (expireMinutes > 0)
            {
                // Uses the same expiry rule as Set, but unlike Set_Key_ObjectValue_Async its
                // exceptions surface through the returned task.
                await GetDatabase().StringSetAsync(key, Serialize(value), TimeSpan.FromMinutes(expireMinutes), When.Always, CommandFlags.None);
            }
            else
            {
                await GetDatabase().StringSetAsync(key, Serialize(value));
            }
        }

        /// <summary>
        /// 异步获取单个key的值
        /// </summary>
        /// <param name="key">Redis Key</param>
        /// <returns>值</returns>
        public static async Task<object> GetAsync(string key)
        {
            // Returns the raw RedisValue boxed as an object, not deserialized as Get does, so
            // callers see the stored JSON bytes.
            object value = await GetDatabase().StringGetAsync(key);
            return value;
        }

        /// <summary>
        /// 键自动增加1，并返回自动增加后的值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static long Increment(string key)
        {
            // Runs Redis INCR, so a missing key starts from 0 and the first call returns 1. A
            // value stored by Set as 5 is the text "5" and becomes 6, while non-integer text makes
            // the server return an error, which is raised here as an exception.
            return GetDatabase().StringIncrement(key, 1);
        }

        /// <summary>
        /// 令key对应的value自动减少了value值
        /// 哈希表值自动减少。例如表中字段(键值)为ID， 要求每条记录的ID值自减1；
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static long Decrement(string key,string value)
        {
            // The second argument is a hash field name, not an amount. The field is lowered by
            // exactly 1, so 10 becomes 9, and a missing field becomes -1.
            return GetDatabase().HashDecrement(key, value, 1);
        }

        /// <summary>
        /// 序列化对象 ==>  -> Json
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private static byte[] Serialize(object o)
        {
            // A null object yields null bytes instead of the JSON text "null".
            if (o == null)
            {
                return null;
            }

            //返回Json数据 赋值给Redis使用
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(o));
        }

        /// <summary>
        /// 反序列化对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="stream"></param>
        /// <returns></returns>
        private static T Deserialize<T>(byte[] stream)
        {
            // Null bytes, as from a missing key, give default(T) without invoking the JSON parser.
            if (stream == null)
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(stream));
        }

        /// <summary>
        /// 配置更改时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void MuxerConfigurationChanged(object sender, EndPointEventArgs e)
        {
        }

        /// <summary>
        /// 发生错误时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void MuxerErrorMessage(object sender, RedisErrorEventArgs e)
        {
        }

        /// <summary>
        /// 重新建立连接之前的错误
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void MuxerConnectionRestored(object sender, ConnectionFailedEventArgs e)
        {
        }

        /// <summary>
        /// 连接失败 ， 如果重新连接成功你将不会收到这个通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void MuxerConnectionFailed(object sender, ConnectionFailedEventArgs e)
        {
        }

        /// <summary>
        /// 更改集群
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void MuxerHashSlotMoved(object sender, HashSlotMovedEventArgs e)
        {
        }

        /// <summary>
        /// redis类库错误
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void MuxerInternalError(object sender, InternalErrorEventArgs e)
        {
        }
        #region 发布订阅



        public static long Publish(string channel, string message)
        {
            // Returns the number of subscribers that received the message.
            ISubscriber sub = Instance.GetSubscriber();
            return sub.Publish(channel, message);
        }

        public static void Subscribe(string channelFrom)
        {
            ISubscriber sub = Instance.GetSubscriber();
            // Each message received on the channel is written to the console. The subscription
            // stays on the shared multiplexer, and nothing in this class removes it.
            sub.Subscribe(channelFrom, (channel, message) => {
                Console.WriteLine((string)message);
            });

        }
 

        #endregion


        #region 获取


        public static IServer GetServer(string host, int port)
        {
            // Goes through Instance, so the connection is created first if needed.
            IServer server = Instance.GetServer(host, port);
            return server;
        }
        public static System.Net.EndPoint[] GetEndPoints()
        {
            // With no argument this includes discovered as well as configured endpoints.
            var endpoints = Instance.GetEndPoints();
            return endpoints;
        }
        #endregion
    }
}
