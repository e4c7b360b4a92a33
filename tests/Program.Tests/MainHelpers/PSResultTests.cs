using System.Collections;
using System.Collections.Generic;
using System.Data;
using MainHelpers;
using Xunit;

namespace Program.Tests.MainHelpersTests;

public class PSResultTests
{
    [Fact]
    public void AResultCrossesAsXmlAndATablePacksIntoItsResult()
    {
        var error = PSResult.Deserialize(PSResult.Error("Element not found").Serialize());
        Assert.True(error.IsError);
        Assert.Equal("ERROR: Element not found", error.ToString());
        Assert.Null(PSResult.Deserialize("<not xml"));

        var table = new DataTable("T");
        table.Columns.Add("Name");
        table.Rows.Add("Иван");
        var packed = PSResult.Deserialize(PSResult.Success(table).Serialize());
        var back = (DataTable)Serializer.Binary.Deserialize(packed.Result);
        Assert.Equal("Иван", back.Rows[0]["Name"]);

        var hashtable = (Hashtable)Serializer.Binary.Deserialize(PSResult.Success(new Hashtable { ["a"] = 1 }).Result);
        Assert.Equal(1, hashtable["a"]);
        Assert.Equal("true", PSResult.Success(true).Result);

        var pid = ProcessID.Deserialize(PSResult.Success(ProcessID.CreatePID(42)).Result);
        Assert.True(pid.IsPID);
        Assert.Equal(42, pid.PID);
        Assert.False(ProcessID.Deserialize("").IsFilled);

        var task = new ClassOrchestrator.TaskItem { guid = "g1", name = "Stop", jsonparameters = "{\"Limit\": 5, \"Mode\": \"fast\"}" };
        task.Initialize();
        var taskBack = Serializer.Xml.Deserialize<ClassOrchestrator.TaskItem>(PSResult.Success(task).Result);
        Assert.Equal("g1", taskBack.guid);
        Assert.Equal(new[] { "Limit=5", "Mode=fast" }, taskBack.parameters.ConvertAll(p => p.name + "=" + p.value));
    }

    [Fact]
    public void BinaryReadsTheStoredTypesAndRefusesOthers()
    {
        object Back(object value) => Serializer.Binary.Deserialize(Serializer.Binary.Serialize(value));
        Assert.Equal("\"text\"", Back("\"text\""));
        Assert.Equal(new List<object> { "a", 1 }, Back(new List<object> { "a", 1 }));
        Assert.Equal(new List<string> { "b" }, Back(new List<string> { "b" }));
        Assert.Equal("v", ((Dictionary<object, object>)Back(new Dictionary<object, object> { ["k"] = "v" }))["k"]);
        Assert.Equal("v", ((Dictionary<string, string>)Back(new Dictionary<string, string> { ["k"] = "v" }))["k"]);
        Assert.Equal("abc", ((List<System.Net.Cookie>)Back(new List<System.Net.Cookie> { new("token", "abc", "/") }))[0].Value);
        Assert.Equal("n1", ((ClassOrchestrator.AssetItem)Back(new ClassOrchestrator.AssetItem { name = "n1" })).name);
        Assert.Equal(new System.Drawing.Rectangle(1, 2, 3, 4), Serializer.Binary.Deserialize(PSResult.Success(new System.Drawing.Rectangle(1, 2, 3, 4)).Result));

        // A serializable type that the project never stores this way is not built.
        string other = Serializer.Binary.Serialize(new System.Text.StringBuilder("text"));
        Assert.Null(Serializer.Binary.Deserialize(other));
        Assert.Equal(other, Serializer.Binary.Deserialize2(other));
    }
}
