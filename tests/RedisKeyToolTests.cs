/*
 * Runs RedisKeyTool against a live local server: JSON storage and expiry, prefix listing, key
 * removal and flushing, counters, publish/subscribe, connection details and error logging. All
 * tests use the shared connection in RedisKeyTool.Instance. Some tests clear it through
 * reflection, so that the next call has to open a new connection. Two tests read today's log file
 * to check the lines that RedisKeyTool writes through XmlHelper.
 */
using Newtonsoft.Json.Linq;
using ObleTia;
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZenviBex.ContractDataEntity;

namespace Tests
{
    /// <summary>
    /// Needs redis-server on 127.0.0.1:6379 (see README). The tests share its database, so they
    /// run one after another.
    /// </summary>
    [Collection("Redis")]
    public class RedisKeyToolTests
    {
        private static readonly ProjectMonitorServerObject Sample = new ProjectMonitorServerObject { ProjectName = "proj", PCMachineCode = "code" };

        [Fact]
        public async Task Values_Are_Stored_As_Json_And_Read_Back()
        {
            RedisKeyTool.Set("t:set", Sample);
            Assert.Equal("code", RedisKeyTool.Get<ProjectMonitorServerObject>("t:set").PCMachineCode);
            // The untyped Get returns the parsed JSON as a JObject, so fields are read by name.
            Assert.Equal("proj", ((JObject)RedisKeyTool.Get("t:set"))["ProjectName"].ToString());
            Assert.Equal("code", RedisKeyTool.GetValue_With_Key<ProjectMonitorServerObject>("t:set").PCMachineCode);
            // A missing key yields null rather than an exception.
            Assert.Null(RedisKeyTool.Get<ProjectMonitorServerObject>("t:none"));

            RedisKeyTool.Set_Key_ObjectValue("t:obj", 7);
            await RedisKeyTool.Set_Key_ObjectValue_Async("t:async", Sample, 5);
            await RedisKeyTool.SetAsync("t:setasync", Sample, 5);
            RedisKeyTool.Set("t:expire", 1, 5);
            Assert.Equal(7, RedisKeyTool.Get<int>("t:obj"));
            Assert.Equal("proj", RedisKeyTool.Get<ProjectMonitorServerObject>("t:async").ProjectName);
            // GetAsync returns the stored text itself, which matches the JsonHelp serialization of
            // the object.
            Assert.Equal(JsonHelp.SerializeObject(Sample), (await RedisKeyTool.GetAsync("t:setasync")).ToString());
            foreach (string key in new[] { "t:async", "t:setasync", "t:expire" })
            {
                TimeSpan? ttl = RedisKeyTool.GetDatabase().KeyTimeToLive(key);
                // The third argument is the expiry in minutes: a 5 leaves a remaining time to live
                // between 4 and 5 minutes.
                Assert.InRange(ttl.Value.TotalMinutes, 4, 5);
            }
        }

        [Fact]
        public void Keys_Are_Listed_By_Prefix_Removed_And_Flushed()
        {
            RedisKeyTool.Set("pre:a", 1);
            RedisKeyTool.Set("pre:b", 2);
            RedisKeyTool.Set("other", 3);
            // Dropping the connection here makes the prefix lookup run on a newly opened
            // connection.
            ForgetConnection();
            var values = RedisKeyTool.Get_Prefix_Keys<int>("pre:");
            // The order of keys from the server is not fixed, so the values are sorted before
            // comparison.
            values.Sort();
            Assert.Equal(new[] { 1, 2 }, values);

            Assert.True(RedisKeyTool.Exists("pre:a") && RedisKeyTool.IsSet("pre:a") && RedisKeyTool.Is_Key_Exist("pre:a"));
            Assert.True(RedisKeyTool.RemoveKey("pre:a"));
            Assert.False(RedisKeyTool.Exists("pre:a") || RedisKeyTool.IsSet("pre:a") || RedisKeyTool.Is_Key_Exist("pre:a"));
            // A second removal of the same key reports false, because nothing was deleted.
            Assert.False(RedisKeyTool.RemoveKey("pre:a"));

            ForgetConnection();
            // Clear_All_Keys is also run on a fresh connection; afterwards even the key without
            // the prefix is gone and an info line is logged.
            RedisKeyTool.Clear_All_Keys();
            Assert.False(RedisKeyTool.Exists("other"));
            Assert.Contains("[Info] Clear all keys,Finish.", File.ReadAllText(TodayLog()));
        }

        [Fact]
        public void Counters_Return_The_Value_After_The_Change()
        {
            // The key is removed first, so the first increment starts from nothing and returns 1.
            RedisKeyTool.RemoveKey("cnt");
            Assert.Equal(1, RedisKeyTool.Increment("cnt"));
            Assert.Equal(2, RedisKeyTool.Increment("cnt"));

            RedisKeyTool.GetDatabase().HashSet("hash", "ID", 5);
            // Decrement works on a hash field: 5 - 1 = 4.
            Assert.Equal(4, RedisKeyTool.Decrement("hash", "ID"));
        }

        [Fact]
        public void Published_Message_Reaches_The_Subscriber()
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            // The subscriber writes from another thread, so Console output goes to a synchronized
            // writer that the test can read.
            Console.SetOut(TextWriter.Synchronized(output));
            try
            {
                RedisKeyTool.Subscribe("chan");
                // Publish returns how many subscribers received the message; the single Subscribe
                // call makes that 1.
                Assert.Equal(1, RedisKeyTool.Publish("chan", "hello"));
                // Polls for up to 50 x 100 ms = 5 seconds before the exact check; equality also
                // shows the message was printed once.
                for (int i = 0; i < 50 && !output.ToString().Contains("hello"); i++)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal("hello" + Environment.NewLine, output.ToString());
            }
            finally
            {
                // Unsubscribing and restoring Console keep later tests free of this handler and
                // this writer.
                RedisKeyTool.Instance.GetSubscriber().UnsubscribeAll();
                Console.SetOut(console);
            }
        }

        [Fact]
        public void Server_And_Endpoints_Are_The_Configured_Ones()
        {
            Assert.True(RedisKeyTool.Instance.IsConnected);
            Assert.Equal("127.0.0.1:6379", Assert.Single(RedisKeyTool.GetEndPoints()).ToString());
            Assert.True(RedisKeyTool.GetServer("127.0.0.1", 6379).IsConnected);
            Assert.Equal("pong", RedisKeyTool.GetDatabase().Execute("PING").ToString(), ignoreCase: true);
        }

        [Fact]
        public void Failed_Call_Is_Logged_And_Returns_Default()
        {
            // The raw value is written with the database directly, so it is plain text and not
            // JSON.
            RedisKeyTool.GetDatabase().StringSet("t:notjson", "not json");
            // The failed parse is caught inside Get<T>, logged at Error level, and the default
            // value, null, is returned.
            Assert.Null(RedisKeyTool.Get<ProjectMonitorServerObject>("t:notjson"));
            Assert.Contains("[Error] Redis Get<T> Exception: ", File.ReadAllText(TodayLog()));
        }

        /// <summary>
        /// Drops the shared connection, so the next RedisKeyTool call is a program's first one.
        /// </summary>
        private static void ForgetConnection()
        {
            // _instance is private and static, so reflection reads it with a null target; any
            // connection it holds is disposed before it is cleared.
            FieldInfo field = typeof(RedisKeyTool).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
            ((IDisposable)field.GetValue(null))?.Dispose();
            field.SetValue(null, null);
        }

        private static string TodayLog()
        {
            // This is the path XmlHelper.Export_Log writes to: the Log folder under the base
            // directory, with today's date as the file name.
            return Path.Combine(AppContext.BaseDirectory, "Log", DateTime.Now.ToString("yyyy-MM-dd") + ".log");
        }
    }
}
