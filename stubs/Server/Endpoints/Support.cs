// Stands in for the maker's web service: support and diagnostics (section I): request logs, execution logs,
// crash/diagnosis uploads, feedback, and whether a client should upload diagnoses at all. All are stored.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public sealed partial class Service
    {
        void RegisterSupport()
        {
            Route(A + "IsLogEnabled", IsLogEnabled);
            Route(A + "SendLogToServer", SendLog);
            Route(A + "UploadAppDiagnosis", UploadAppDiagnosis);
            Route(A + "ExecutionLogStart", ExecutionLogStart);
            Route(A + "ExecutionLogEnd", ExecutionLogEnd);
            Route("/api/akservice/UploadFeedBack", UploadFeedBack);
        }

        object IsLogEnabled(Request r)
        {
            // diagnoses are wanted from known accounts whose logging is on (the default)
            var a = AccountOf(CustomerIdOf(r));
            return Reply.Ok(a != null && a.LogEnabled);
        }

        object SendLog(Request r)
        {
            int id = Store.NextId("log");
            JObject entry;
            if (r.Json != null) entry = (JObject)r.Json.DeepClone();
            else entry = new JObject { ["Text"] = r.Body == null ? "" : Encoding.UTF8.GetString(r.Body) };  // the sender's fallback: plain error text
            entry["ID"] = id;
            entry["ReceivedOn"] = NowText();
            if (r.Headers.TryGetValue("userInfoStr", out var tag)) entry["userInfoStr"] = tag;
            Store.Put("logs", id.ToString("D8", CultureInfo.InvariantCulture), entry);
            return Reply.Ok(id);
        }

        object UploadAppDiagnosis(Request r)
        {
            int id = Store.NextId("diagnosis");
            var entry = r.Json != null ? (JObject)r.Json.DeepClone() : new JObject();
            entry["ID"] = id;
            entry["ReceivedOn"] = NowText();
            var files = new JArray();
            foreach (var f in r.Files)
            {
                var name = Path.GetFileName(string.IsNullOrEmpty(f.FileName) ? f.Name ?? "upload.bin" : f.FileName);
                files.Add(new JObject { ["Name"] = name, ["Size"] = f.Data?.Length ?? 0, ["Url"] = Store.SaveFile("diagnoses/" + id + "/" + name, f.Data) });
            }
            entry["Files"] = files;
            if (files.Count == 0) return Reply.Fail("没有诊断文件 (no diagnosis file)");
            Store.Put("diagnoses", id.ToString("D8", CultureInfo.InvariantCulture), entry);
            return Reply.Ok(id);
        }

        object ExecutionLogStart(Request r)
        {
            int id = Store.NextId("executionlog");
            Store.Put("executionlogs", id.ToString("D8", CultureInfo.InvariantCulture), new JObject
            {
                ["ID"] = id,
                ["APIName"] = r.Str("APIName"),
                ["StartedOn"] = NowText(),
                ["EndedOn"] = null,
            });
            return Reply.Ok(id);
        }

        object ExecutionLogEnd(Request r)
        {
            int id = r.Int("executionLogID");
            var key = id.ToString("D8", CultureInfo.InvariantCulture);
            var e = id > 0 ? Store.Get<JObject>("executionlogs", key) : null;
            if (e == null) return Reply.Fail("没有这条执行记录 (no such execution log)");
            e["EndedOn"] = NowText();
            Store.Put("executionlogs", key, e);
            return Reply.Ok();
        }

        object UploadFeedBack(Request r)
        {
            // form field FeedbackJson = {Content, Type, UserID}; type 202 is a request for a factory licence code
            var fb = r.Json;
            var content = fb?.Value<string>("Content") ?? "";
            if (fb == null || content.Trim().Length == 0) return ActionReply(false, "反馈内容不能为空 (feedback is empty)");
            int id = Store.NextId("feedback");
            var entry = (JObject)fb.DeepClone();
            entry["ID"] = id;
            entry["ReceivedOn"] = NowText();
            Store.Put("feedback", id.ToString("D8", CultureInfo.InvariantCulture), entry);
            Say("feedback " + id + " (type " + fb.Value<int?>("Type") + ") from customer " + fb.Value<int?>("UserID") + ": " + content);
            return ActionReply(true, "");
        }
    }
}
