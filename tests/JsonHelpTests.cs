/*
 * Covers JsonHelp's JSON round trips, including the comma-ended pieces that are later read
 * together as one list. It also covers dictionary and anonymous-type conversion, UTF-8 text
 * encoding, and reading back an object written with BinaryFormatter.
 */
using ObleTia;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;
using ZenviBex.ContractDataEntity;

namespace Tests
{
    public class JsonHelpTests
    {
        [Fact]
        public void Objects_Go_To_Json_And_Back()
        {
            var a = new ProjectMonitorServerObject { ProjectName = "A", PCMachineCode = "M1" };
            var b = new ProjectMonitorServerObject { ProjectName = "B" };
            string json = JsonHelp.SerializeObject(a);
            Assert.Equal("M1", JsonHelp.DeserializeJsonToObject<ProjectMonitorServerObject>(json).PCMachineCode);
            // The two serialized objects are wrapped in brackets by hand, so the list keeps their
            // order and index 1 is b.
            Assert.Equal("B", JsonHelp.DeserializeJsonToList<ProjectMonitorServerObject>("[" + json + "," + JsonHelp.SerializeObject(b) + "]")[1].ProjectName);

            // Each piece ends with a comma, so the pieces can be joined without a separator and
            // then read as one list, in order.
            string pieces = JsonHelp.SerializeObjectEndAddComma(a) + JsonHelp.SerializeObjectEndAddComma(b);
            List<ProjectMonitorServerObject> list = JsonHelp.DeserializeJsonToListAddSquareBracket<ProjectMonitorServerObject>(pieces);
            Assert.Equal(new[] { "A", "B" }, list.ConvertAll(o => o.ProjectName));

            // The dictionary comes out as compact JSON with no spaces.
            Assert.Equal("{\"k\":\"v\"}", new JsonHelp().DictionaryToJson(new Dictionary<string, string> { { "k", "v" } }));
            // The anonymous object only supplies the target type; its Id of 0 is replaced by the
            // parsed 3.
            Assert.Equal(3, JsonHelp.DeserializeAnonymousType("{\"Id\":3}", new { Id = 0 }).Id);
            // The text is encoded as UTF-8: A is one byte and é takes two, C3 A9.
            Assert.Equal(new byte[] { 0x41, 0xC3, 0xA9 }, JsonHelp.StringToByte("Aé"));
        }

        [Fact]
        public void Binary_Serialized_Contract_Object_Comes_Back()
        {
            var sent = new ProjectMonitorServerObject { RENVETOAccount = "acc", RENVETOAccountPassword = "pwd", ProjectName = "proj", PCMachineCode = "code" };
            byte[] bytes;
            using (var ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, sent);
                bytes = ms.ToArray();
            }
            // BytesToObject returns object, so the test checks the runtime type first and then
            // compares all four fields.
            var back = Assert.IsType<ProjectMonitorServerObject>(JsonHelp.BytesToObject(bytes));
            Assert.Equal(new[] { "acc", "pwd", "proj", "code" }, new[] { back.RENVETOAccount, back.RENVETOAccountPassword, back.ProjectName, back.PCMachineCode });
        }
    }
}
