// Stands in for the orchestrator server, which can't be had here. It answers on 127.0.0.1 the
// endpoints its clients call (the robot hosts LorbeBex, BelvaDor and ProcessAgent, the Designer (DiagramDesigner) and the shared
// MainHelpers.ClassOrchestrator) from what they send and from the JSON files of its data folder:
// robots.json, processes.json, processVersions.json, jobs.json, logs.json, assets.json,
// assetGroups.json and tasks.json (each an array of objects; a missing file is an empty one).
// Robots are known only when robots.json lists them (by "guid"). A job is handed out only when one
// was queued: by /api/job/create with a ProcessGUID, or as a job of status 0 in jobs.json.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace OrchestratorServer;

public class Orchestrator : IAsyncDisposable
{
    // job statuses as the robots send them (New 0, Pending 1, Aborting 2, ... Stopping 6)
    private const int JobNew = 0, JobPending = 1, JobAborting = 2, JobStopping = 6;

    private readonly object _lock = new object();
    private WebApplication _app;

    public int Port { get; }
    public string DataFolder { get; }

    /// <summary>Told one line per request when set.</summary>
    public Action<string> Trace { get; set; }

    public Orchestrator(int port, string dataFolder)
    {
        Port = port;
        DataFolder = dataFolder;
    }

    public async Task StartAsync()
    {
        Directory.CreateDirectory(DataFolder);
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls($"http://127.0.0.1:{Port}");
        builder.WebHost.ConfigureKestrel(k => k.Limits.MaxRequestBodySize = null);
        _app = builder.Build();
        _app.Run(Handle);
        await _app.StartAsync();
    }

    /// <summary>Ends when the process is told to stop (Ctrl+C, SIGTERM).</summary>
    public Task WaitForShutdownAsync() => _app.WaitForShutdownAsync();

    public async ValueTask DisposeAsync()
    {
        if (_app != null)
            await _app.DisposeAsync();
    }

    private async Task Handle(HttpContext ctx)
    {
        var request = ctx.Request;
        var form = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var q in request.Query)
            form[q.Key] = q.Value.ToString();
        if (request.HasFormContentType)
        {
            var f = await request.ReadFormAsync(new FormOptions { ValueLengthLimit = int.MaxValue, MultipartBodyLengthLimit = long.MaxValue });
            foreach (var v in f)
                form[v.Key] = v.Value.ToString();
        }
        string path = request.Path.Value ?? "";
        Trace?.Invoke($"{DateTime.Now:HH:mm:ss} {request.Method} {path} {string.Join(" ", form.Where(p => p.Value.Length < 80).Select(p => p.Key + "=" + p.Value))}");

        int status = 200;
        string answer;
        lock (_lock)
        {
            try
            {
                answer = Route(request.Method, path, form, Authorization(request), ref status);
            }
            catch (Exception ex)
            {
                status = 500;
                answer = Error(ex.Message);
            }
        }
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "application/json; charset=utf-8";
        await ctx.Response.WriteAsync(answer, Encoding.UTF8);
    }

    private string Route(string method, string path, Dictionary<string, string> p, string auth, ref int status)
    {
        string Tail(string prefix) => Uri.UnescapeDataString(path.Substring(prefix.Length));
        switch (method)
        {
            case "POST" when path == "/api/robot/heartbeat": return Heartbeat(p, auth);
            case "POST" when path == "/api/robot/consumeNextJob": return ConsumeNextJob(p, auth);
            case "GET" when path.StartsWith("/api/robot/read/"): return ReadOne("robots", Tail("/api/robot/read/"), null);
            case "POST" when path == "/api/job/create": return CreateJob(p, auth);
            case "PUT" when path == "/api/job/update": return UpdateJob(p);
            case "POST" when path == "/api/log/create": return CreateLog(p);
            case "GET" when path == "/api/process/read": return ReadProcesses(p);
            case "POST" when path == "/api/process/create": return CreateProcess(p);
            case "PUT" when path == "/api/process/setProductionVersion": return SetProductionVersion(p);
            case "GET" when path.StartsWith("/api/processVersion/read/"): return ReadProcessVersion(Tail("/api/processVersion/read/"), ref status);
            case "POST" when path == "/api/processVersion/create": return CreateProcessVersion(p);
            case "DELETE" when path.StartsWith("/api/processVersion/delete/"): return DeleteProcessVersion(Tail("/api/processVersion/delete/"));
            case "GET" when path == "/api/assetGroup/read": return Load("assetGroups").ToJsonString();
            case "POST" when path == "/api/assetGroup/create": return CreateAssetGroup(p);
            case "GET" when path.StartsWith("/api/asset/read/"): return ReadOne("assets", Tail("/api/asset/read/"), p.GetValueOrDefault("group_id"));
            case "POST" when path == "/api/asset/create": return CreateAsset(p);
            case "PUT" when path == "/api/asset/update": return UpdateAsset(p);
            case "DELETE" when path.StartsWith("/api/task/delete/"): return Delete("tasks", Tail("/api/task/delete/"), "Task not found");
        }
        status = 404;
        return Error("Not found: " + method + " " + path);
    }

    #region robots and jobs

    /// <summary>
    /// The robot reports itself; the answer tells it whether a job waits for it (HasNewJob),
    /// whether its current job is to be aborted or stopped, and passes on the flags its record in
    /// robots.json holds. An unknown robot gets WrongRobotGUID (101).
    /// </summary>
    private string Heartbeat(Dictionary<string, string> p, string auth)
    {
        var robots = Load("robots");
        var robot = Robot(robots, p, auth);
        if (robot == null)
            return new JsonObject { ["HeartbeatErrorCode"] = 101, ["HasNewJob"] = 0, ["ErrorText"] = "Robot not found" }.ToJsonString();

        foreach (var (param, field) in new[] { ("Status", "status"), ("Machine", "machine"), ("IP", "ip"), ("MAC", "mac"), ("Timezone", "timezone"),
            ("JobGUID", "job_guid"), ("JobName", "job_name"), ("LicenseString", "licensestring"), ("LicenseExpiration", "licenseexpiration"),
            ("CInfo", "cinfo"), ("RuntimeV", "runtime_v"), ("LocalRobotName", "local_robot_name") })
        {
            if (p.TryGetValue(param, out var value))
                robot[field] = value;
        }
        robot["lastheartbeatat"] = Now();
        robot["updatedat"] = Now();
        Save("robots", robots);

        var jobs = Load("jobs");
        int code = 0;
        var current = Find(jobs, p.GetValueOrDefault("JobGUID"));
        if (current != null && Int(current["status"]) == JobAborting) code = 10;
        if (current != null && Int(current["status"]) == JobStopping) code = 20;
        var next = NextJob(jobs, Str(robot["guid"]));
        var version = next == null ? null : JobVersion(next, out _);

        var answer = new JsonObject
        {
            ["HeartbeatErrorCode"] = code,
            ["HasNewJob"] = next != null ? 1 : 0,
            ["NoFreeLicense"] = "0",
            ["ErrorText"] = "",
            ["OrchestratorV"] = "1",
            ["login"] = Str(robot["login"]),
            ["IsDisabled"] = Str(robot["is_disabled"]) == "1" ? "1" : "0",
            ["ProcessFileHash"] = version == null ? "" : Hash(Str(version["process_file"])),
        };
        foreach (var flag in new[] { "AllowAttendedJobs", "DesignerAllowed", "LocalRobotsAllowed", "CreateAttendedJob", "DenyCodeExecution", "ForceLog", "ForceLogLevel" })
        {
            if (robot[flag] != null)
                answer[flag] = Str(robot[flag]);
        }
        return answer.ToJsonString();
    }

    /// <summary>
    /// Hands the robot its oldest queued job with the production version of the job's process
    /// (the file left out when the robot has it: SkipDownload=1); the job becomes Pending.
    /// ConsumeJobErrorCode: 101 unknown robot, 102 no job, 105 no version to run.
    /// </summary>
    private string ConsumeNextJob(Dictionary<string, string> p, string auth)
    {
        var robot = Robot(Load("robots"), p, auth);
        if (robot == null)
            return new JsonObject { ["ConsumeJobErrorCode"] = 101 }.ToJsonString();
        var jobs = Load("jobs");
        var job = NextJob(jobs, Str(robot["guid"]));
        if (job == null)
            return new JsonObject { ["ConsumeJobErrorCode"] = 102 }.ToJsonString();
        var version = JobVersion(job, out var process);
        if (version == null)
            return new JsonObject { ["ConsumeJobErrorCode"] = 105 }.ToJsonString();

        job["status"] = JobPending;
        job["process_version_guid"] = Str(version["guid"]);
        job["updated"] = Now();
        Save("jobs", jobs);

        var answer = new JsonObject
        {
            ["ConsumeJobErrorCode"] = 0,
            ["Job"] = new JsonObject { ["GUID"] = Str(job["guid"]), ["CreatedAt"] = Str(job["created"]) },
            ["ProcessVersion"] = new JsonObject
            {
                ["GUID"] = Str(version["guid"]),
                ["Name"] = Str(version["name"]),
                ["ProcessFile"] = p.GetValueOrDefault("SkipDownload") == "1" ? "" : Str(version["process_file"]),
                ["ProcessFileHash"] = Hash(Str(version["process_file"])),
                ["CreatedAt"] = Str(version["created"]),
                ["MinRuntimeVersion"] = Str(version["min_runtime_version"]),
                ["ProcessName"] = Str(process["name"]),
                ["ProcessGUID"] = Str(process["guid"]),
                ["ProcessId"] = Str(process["id"]),
            },
        };
        var task = Find(Load("tasks"), Str(job["task_guid"]));
        if (task != null)
        {
            answer["Task"] = new JsonObject
            {
                ["GUID"] = Str(task["guid"]),
                ["Name"] = Str(task["name"]),
                ["CreatedAt"] = Str(task["created"]),
                ["Parameters"] = Str(task["parameters"]),
            };
        }
        return answer.ToJsonString();
    }

    /// <summary>
    /// A job for a robot: with a ProcessGUID it is queued (the robot's next heartbeat says
    /// HasNewJob); without one it is the robot's own attended job, only recorded.
    /// </summary>
    private string CreateJob(Dictionary<string, string> p, string auth)
    {
        var robot = Robot(Load("robots"), p, auth);
        if (robot == null)
            return Error("Robot not found");
        string processGuid = p.GetValueOrDefault("ProcessGUID") ?? "";
        if (processGuid.Length > 0 && Find(Load("processes"), processGuid) == null)
            return Error("Process not found");
        var jobs = Load("jobs");
        var job = New(jobs);
        job["robot_guid"] = Str(robot["guid"]);
        job["process_guid"] = processGuid;
        job["task_guid"] = p.GetValueOrDefault("TaskGUID") ?? "";
        job["status"] = JobNew;
        jobs.Add(job);
        Save("jobs", jobs);
        return job.ToJsonString();
    }

    private string UpdateJob(Dictionary<string, string> p)
    {
        var jobs = Load("jobs");
        var job = Find(jobs, p.GetValueOrDefault("guid"));
        if (job == null)
            return Error("Job not found");
        job["status"] = Int(p.GetValueOrDefault("status"));
        job["updated"] = Now();
        Save("jobs", jobs);
        return "{}";
    }

    /// <summary>A log line of a robot; an attached screenshot (base64) goes to logfiles/.</summary>
    private string CreateLog(Dictionary<string, string> p)
    {
        var logs = Load("logs");
        var log = New(logs);
        foreach (var field in new[] { "robot_guid", "process_version_guid", "job_guid", "level", "message", "fields" })
            log[field] = p.GetValueOrDefault(field) ?? "";
        if (!string.IsNullOrEmpty(p.GetValueOrDefault("file")))
        {
            string file = Path.Combine("logfiles", Str(log["guid"]));
            Directory.CreateDirectory(Path.Combine(DataFolder, "logfiles"));
            File.WriteAllBytes(Path.Combine(DataFolder, file), Convert.FromBase64String(p["file"]));
            log["file"] = file;
        }
        logs.Add(log);
        Save("logs", logs);
        return new JsonObject { ["guid"] = Str(log["guid"]) }.ToJsonString();
    }

    private JsonObject Robot(JsonArray robots, Dictionary<string, string> p, string auth)
    {
        string guid = p.GetValueOrDefault("RobotGUID");
        if (string.IsNullOrEmpty(guid))
            guid = auth;
        return string.IsNullOrEmpty(guid) ? null : Find(robots, guid);
    }

    private static JsonObject NextJob(JsonArray jobs, string robotGuid)
    {
        return jobs.OfType<JsonObject>().FirstOrDefault(j => Str(j["robot_guid"]) == robotGuid && Int(j["status"]) == JobNew && Str(j["process_guid"]).Length > 0);
    }

    /// <summary>The version a job runs: the one named in it, else its process's production version.</summary>
    private JsonObject JobVersion(JsonObject job, out JsonObject process)
    {
        process = Find(Load("processes"), Str(job["process_guid"]));
        if (process == null)
            return null;
        var versions = Load("processVersions");
        string named = Str(job["process_version_guid"]);
        if (named.Length > 0)
            return Find(versions, named);
        string id = Str(process["process_version_id"]);
        return versions.OfType<JsonObject>().FirstOrDefault(v => id.Length > 0 && Str(v["id"]) == id);
    }

    #endregion

    #region processes (the Designer's packages)

    private string ReadProcesses(Dictionary<string, string> p)
    {
        var processes = Load("processes");
        if (!p.TryGetValue("process_type", out var type))
            return processes.ToJsonString();
        return new JsonArray(processes.OfType<JsonObject>().Where(x => Str(x["process_type"]) == type).Select(x => x.DeepClone()).ToArray()).ToJsonString();
    }

    private string CreateProcess(Dictionary<string, string> p)
    {
        var processes = Load("processes");
        var process = New(processes);
        process["name"] = p.GetValueOrDefault("name") ?? "";
        process["description"] = p.GetValueOrDefault("Description") ?? "";
        process["process_type"] = p.GetValueOrDefault("process_type") ?? "0";
        process["process_version_id"] = "";
        processes.Add(process);
        Save("processes", processes);
        return process.ToJsonString();
    }

    private string SetProductionVersion(Dictionary<string, string> p)
    {
        var processes = Load("processes");
        var process = Find(processes, p.GetValueOrDefault("ProcessGUID"));
        var version = Find(Load("processVersions"), p.GetValueOrDefault("ProcessVersionGUID"));
        if (process == null || version == null || Str(version["process_id"]) != Str(process["id"]))
            return Error("Process version not found");
        process["process_version_id"] = Str(version["id"]);
        process["updated"] = Now();
        Save("processes", processes);
        return "{}";
    }

    /// <summary>
    /// By a process's guid: the list of its versions (without their files); by a version's guid:
    /// that version with its file.
    /// </summary>
    private string ReadProcessVersion(string guid, ref int status)
    {
        var versions = Load("processVersions");
        var version = Find(versions, guid);
        if (version != null)
            return version.ToJsonString();
        var process = Find(Load("processes"), guid);
        if (process == null)
        {
            status = 404;
            return Error("Not found");
        }
        var list = versions.OfType<JsonObject>().Where(v => Str(v["process_id"]) == Str(process["id"])).Select(v =>
        {
            var copy = (JsonObject)v.DeepClone();
            copy.Remove("process_file");
            return (JsonNode)copy;
        });
        return new JsonArray(list.ToArray()).ToJsonString();
    }

    private string CreateProcessVersion(Dictionary<string, string> p)
    {
        var process = Find(Load("processes"), p.GetValueOrDefault("ProcessGUID"));
        if (process == null)
            return Error("Process not found");
        string file = p.GetValueOrDefault("ProcessFile") ?? "";
        Convert.FromBase64String(file);
        var versions = Load("processVersions");
        var version = New(versions);
        version["process_id"] = Str(process["id"]);
        version["name"] = p.GetValueOrDefault("Name") ?? "";
        version["description"] = p.GetValueOrDefault("Description") ?? "";
        version["process_file_name"] = p.GetValueOrDefault("ProcessFileName") ?? "";
        version["process_file"] = file;
        versions.Add(version);
        Save("processVersions", versions);
        var answer = (JsonObject)version.DeepClone();
        answer.Remove("process_file");
        return answer.ToJsonString();
    }

    private string DeleteProcessVersion(string guid)
    {
        var versions = Load("processVersions");
        var version = Find(versions, guid);
        if (version == null)
            return Error("Process version not found");
        versions.Remove(version);
        Save("processVersions", versions);
        var processes = Load("processes");
        foreach (var process in processes.OfType<JsonObject>().Where(x => Str(x["process_version_id"]) == Str(version["id"])))
            process["process_version_id"] = "";
        Save("processes", processes);
        return "{}";
    }

    #endregion

    #region assets

    private string CreateAssetGroup(Dictionary<string, string> p)
    {
        var groups = Load("assetGroups");
        string name = p.GetValueOrDefault("name") ?? "";
        if (name.Length == 0 || groups.OfType<JsonObject>().Any(g => Str(g["name"]) == name))
            return Error(name.Length == 0 ? "The name is empty" : "The group already exists");
        var group = New(groups);
        group["name"] = name;
        group["description"] = p.GetValueOrDefault("description") ?? "";
        group["is_deleted"] = "0";
        groups.Add(group);
        Save("assetGroups", groups);
        return group.ToJsonString();
    }

    private string CreateAsset(Dictionary<string, string> p)
    {
        var assets = Load("assets");
        var asset = New(assets);
        foreach (var (param, field) in new[] { ("name", "name"), ("type", "type"), ("text", "text"), ("password", "password"),
            ("password_expiration", "password_expiration"), ("description", "description"), ("group_id", "group_id"), ("RobotId", "robot_id") })
            asset[field] = p.GetValueOrDefault(param) ?? "";
        assets.Add(asset);
        Save("assets", assets);
        return asset.ToJsonString();
    }

    private string UpdateAsset(Dictionary<string, string> p)
    {
        var assets = Load("assets");
        var asset = FindAsset(assets, p.GetValueOrDefault("guid"), null);
        if (asset == null)
            return Error("Asset not found");
        foreach (var field in new[] { "text", "password", "password_expiration" })
        {
            if (p.TryGetValue(field, out var value))
                asset[field] = value;
        }
        asset["updated"] = Now();
        Save("assets", assets);
        return "{}";
    }

    /// <summary>An asset by its guid or name (within group_id when given).</summary>
    private static JsonObject FindAsset(JsonArray assets, string key, string groupId)
    {
        return assets.OfType<JsonObject>().FirstOrDefault(a => (Str(a["guid"]) == key || Str(a["name"]) == key)
            && (string.IsNullOrEmpty(groupId) || Str(a["group_id"]) == groupId));
    }

    #endregion

    #region data folder

    /// <summary>One object by guid (assets also by name); "false" when there is none.</summary>
    private string ReadOne(string table, string key, string groupId)
    {
        var items = Load(table);
        var item = table == "assets" ? FindAsset(items, key, groupId) : Find(items, key);
        return item == null ? "false" : item.ToJsonString();
    }

    private string Delete(string table, string guid, string notFound)
    {
        var items = Load(table);
        var item = Find(items, guid);
        if (item == null)
            return Error(notFound);
        items.Remove(item);
        Save(table, items);
        return "{}";
    }

    /// <summary>A new record of <paramref name="table"/>: the next id, a guid and the time.</summary>
    private static JsonObject New(JsonArray table)
    {
        int id = table.OfType<JsonObject>().Select(x => Int(x["id"])).DefaultIfEmpty(0).Max() + 1;
        return new JsonObject { ["id"] = id.ToString(), ["guid"] = Guid.NewGuid().ToString(), ["created"] = Now(), ["updated"] = Now() };
    }

    private static JsonObject Find(JsonArray table, string guid)
    {
        return string.IsNullOrEmpty(guid) ? null : table.OfType<JsonObject>().FirstOrDefault(x => string.Equals(Str(x["guid"]), guid, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>The table as its file holds it now (read on every request, so it may be edited by hand).</summary>
    private JsonArray Load(string table)
    {
        string file = Path.Combine(DataFolder, table + ".json");
        if (!File.Exists(file))
            return new JsonArray();
        return JsonNode.Parse(File.ReadAllText(file)) as JsonArray ?? new JsonArray();
    }

    private void Save(string table, JsonArray items)
    {
        File.WriteAllText(Path.Combine(DataFolder, table + ".json"), items.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
    }

    /// <summary>The robot guid of a "Basic base64(guid)" header (a robot's own credential).</summary>
    private static string Authorization(HttpRequest request)
    {
        string header = request.Headers.Authorization.ToString();
        if (!header.StartsWith("Basic "))
            return "";
        try { return Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim())); }
        catch { return ""; }
    }

    private static string Str(JsonNode node) => node == null ? "" : node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();

    private static int Int(object value) => int.TryParse(value is JsonNode n ? Str(n) : value as string, out int i) ? i : 0;

    private static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

    private static string Hash(string base64) => base64.Length == 0 ? "" : Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(base64))).ToLowerInvariant();

    private static string Error(string message) => new JsonObject { ["error"] = message }.ToJsonString();

    #endregion
}
