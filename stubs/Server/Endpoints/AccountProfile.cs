// Stands in for the maker's web service: a customer's profile (info, identity, name, address, range type,
// preferences), the app-level calls (language, latest version, reminders, company introductions) and the enquiry form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public sealed partial class Service
    {
        const string NoAccount = "账号不存在 (no such account)";

        void RegisterProfile()
        {
            Route(A + "GetCustomerInfo", GetCustomerInfo);
            Route(A + "UpdateCustomerBasicInfo", UpdateCustomerBasicInfo);
            Route(A + "UpdateCustomerBasicInfoEncrypt", UpdateCustomerBasicInfo);
            Route(A + "UpdateCustomerBusinessIdentityType", UpdateIdentityType);
            Route(A + "UpdateCustomerBasicInfoName", r => UpdateAccountText(r, "CustomerBasicInfoName", (a, v) => a.Username = v));
            Route(A + "UpdateCustomerAddressDetail", r => UpdateAccountText(r, "CustomerAddressDetail", (a, v) => a.AddressDetail = v));
            Route(A + "DeviceUpdateRangeType", UpdateRangeType);
            Route(A + "GetCustomerPreference", GetCustomerPreference);
            Route(A + "UpdateCustomerPreference", UpdateCustomerPreference);
            Route(A + "GetLanguageCode", GetLanguageCode);
            Route(A + "GetLatestAppVersion", GetLatestAppVersion);
            Route(A + "GetReminders", GetReminders);
            Route(A + "ReadReminder", ReadReminder);
            Route(A + "GetCompanyIntroductions", GetCompanyIntroductions);
            Route(A + "OMCustomerEnquiry", CustomerEnquiry);
        }

        object GetCustomerInfo(Request r)
        {
            var a = AccountOf(CustomerIdOf(r));
            if (a == null) return Reply.Fail(NoAccount);
            var info = new JObject
            {
                ["CustomerID"] = a.ID,
                ["ImageUrl"] = a.ImageUrl,
                ["MemberShipExpiredOn"] = DateText(a.MembershipExpiresOn),
                ["MobilePhoneNumber"] = a.PhoneNumber ?? a.EmailAddress,
                ["NickName"] = a.NickName,
                ["PersonalCompanyLogoUrl"] = a.PersonalCompanyLogoUrl,
                ["CustomerExtraLicenseList"] = new JArray(a.ExtraLicenses.Select(l => new JObject
                {
                    ["CompanyID"] = l.CompanyID,
                    ["CompanyMiniLogoPath"] = l.CompanyMiniLogoPath,
                    ["CompanyName"] = l.CompanyName,
                    ["LicenseCode"] = l.LicenseCode,
                })),
                ["LicenseCode"] = a.LicenseCode ?? "",     // no bound licence: empty text (the profile shows it as is)
                ["PersonalCompanyName"] = a.PersonalCompanyName,
            };
            // GetCustomerInfoReponseData.Result is a list (one row: the customer asked for)
            return Reply.Ok(new JArray(info));
        }

        object UpdateCustomerBasicInfo(Request r)
        {
            var a = AccountOf(CustomerIdOf(r));
            if (a == null) return Reply.Fail(NoAccount);
            if (r.Field("Nickname") != null) a.NickName = r.Str("Nickname");
            if (r.Field("PersonalCompanyName") != null) a.PersonalCompanyName = r.Str("PersonalCompanyName");
            // image keys name the uploaded file parts (file name without extension)
            var head = SaveKeyedUpload(r, r.Str("PersonalHeadImageKey"), "avatars/" + a.ID);
            if (head != null) a.ImageUrl = head;
            var logo = SaveKeyedUpload(r, r.Str("PersonalCompanyLogoKey"), "companylogos/" + a.ID);
            if (logo != null) a.PersonalCompanyLogoUrl = logo;
            SaveAccount(a);
            return Reply.Ok();
        }

        /// <summary>Saves the uploaded file whose part name (or file name without extension) is key; returns its URL, or null.</summary>
        string SaveKeyedUpload(Request r, string key, string folder)
        {
            if (string.IsNullOrEmpty(key)) return null;
            var f = r.Files.FirstOrDefault(x => string.Equals(x.Name, key, StringComparison.OrdinalIgnoreCase)
                                             || string.Equals(Path.GetFileNameWithoutExtension(x.FileName ?? ""), key, StringComparison.OrdinalIgnoreCase));
            if (f == null || f.Data == null || f.Data.Length == 0) return null;
            var ext = Path.GetExtension(f.FileName ?? "");
            if (string.IsNullOrEmpty(ext)) ext = ".png";
            return Store.SaveFile(folder + "/" + key + ext, f.Data);
        }

        object UpdateIdentityType(Request r)
        {
            var a = AccountOf(CustomerIdOf(r));
            if (a == null) return Reply.Fail(NoAccount);
            var t = r.Field("IdentityType");
            if (t == null) return Reply.Fail("请选择身份 (identity type missing)");
            int v = r.Int("IdentityType", -1);
            if (v < 0 || v > 4) return Reply.Fail("身份类型无效 (unknown identity type)");
            a.IdentityType = v;
            SaveAccount(a);
            return Reply.Ok();
        }

        object UpdateAccountText(Request r, string field, Action<Account, string> set)
        {
            var a = AccountOf(CustomerIdOf(r));
            if (a == null) return Reply.Fail(NoAccount);
            var v = r.Str(field).Trim();
            if (v.Length == 0) return Reply.Fail("内容不能为空 (" + field + " is empty)");
            set(a, v);
            SaveAccount(a);
            return Reply.Ok();
        }

        object UpdateRangeType(Request r)
        {
            var a = AccountOf(CustomerIdOf(r));
            if (a == null) return Reply.Fail(NoAccount);
            int to = r.Int("ToRangeType", -1);
            if (a.SupportRangeTypes == null || !a.SupportRangeTypes.Contains(to)) return Reply.Fail("不支持该版本 (range type " + to + " not available to this account)");
            a.CurrentRangeType = to;
            SaveAccount(a);
            return Reply.Ok(RangeResult(a));
        }

        JObject PreferenceOf(Account a, Request r) => new JObject
        {
            ["CustomerID"] = a.ID,
            ["DisplayLogoOnBrochure"] = a.DisplayLogoOnBrochure,
            ["DisplayLogoOnDesign"] = a.DisplayLogoOnDesign,
            ["DisplayLogoOnQuotation"] = a.DisplayLogoOnQuotation,
            ["dontDisplayProductPrice"] = a.DontDisplayProductPrice,
            ["DeviceType"] = r.Int("DeviceType"),
            ["ClientOSType"] = r.Int("ClientOSType"),
        };

        object GetCustomerPreference(Request r)
        {
            var a = AccountOf(CustomerIdOf(r));
            return a == null ? Reply.Fail(NoAccount) : Reply.Ok(PreferenceOf(a, r));
        }

        object UpdateCustomerPreference(Request r)
        {
            var a = AccountOf(CustomerIdOf(r));
            if (a == null) return Reply.Fail(NoAccount);
            a.DisplayLogoOnBrochure = r.Bool("DisplayLogoOnBrochure", a.DisplayLogoOnBrochure);
            a.DisplayLogoOnDesign = r.Bool("DisplayLogoOnDesign", a.DisplayLogoOnDesign);
            a.DisplayLogoOnQuotation = r.Bool("DisplayLogoOnQuotation", a.DisplayLogoOnQuotation);
            a.DontDisplayProductPrice = r.Bool("dontDisplayProductPrice", a.DontDisplayProductPrice);
            SaveAccount(a);
            return Reply.Ok(PreferenceOf(a, r));
        }

        object GetLanguageCode(Request r)
        {
            // the service answers with the language it serves that is closest to the one asked for
            var languages = SeedArray("languages").Select(t => (string)t).Where(s => !string.IsNullOrEmpty(s)).ToList();
            if (languages.Count == 0) languages.Add("zh-hans");
            var asked = r.Str("LanguageCode").Trim();
            string pick = languages.FirstOrDefault(l => string.Equals(l, asked, StringComparison.OrdinalIgnoreCase));
            if (pick == null && asked.Length > 0)
            {
                var primary = asked.Split('-')[0];
                pick = languages.FirstOrDefault(l => string.Equals(l.Split('-')[0], primary, StringComparison.OrdinalIgnoreCase));
            }
            return Reply.Ok(new { LanguageCode = pick ?? languages[0] });
        }

        object GetLatestAppVersion(Request r)
        {
            // published versions: the seed's "appVersions" plus any in the "appversions" collection
            int current = r.Int("AppInternalVersion");
            var appId = r.Str("AppId");
            int clientType = r.Int("ClientType");
            var all = SeedArray("appVersions").OfType<JObject>().Concat(Store.All<JObject>("appversions"));
            var latest = all.Where(v => (string.IsNullOrEmpty(v.Value<string>("AppId")) || v.Value<string>("AppId") == appId)
                                        && (v["ClientType"] == null || v.Value<int>("ClientType") == clientType)
                                        && v.Value<int>("InternalVersion") > current)
                            .OrderByDescending(v => v.Value<int>("InternalVersion")).FirstOrDefault();
            if (latest == null) return Reply.Ok(new { HasFound = false, LatestAppVersionInfo = (object)null });
            return Reply.Ok(new
            {
                HasFound = true,
                LatestAppVersionInfo = new
                {
                    AppName = latest.Value<string>("AppName"),
                    AppId = appId,
                    IsFocedUpgrade = latest.Value<bool?>("IsFocedUpgrade") ?? false,
                    Version = latest.Value<string>("Version"),
                    Introduction = latest.Value<string>("Introduction"),
                    DownloadUrl = latest.Value<string>("DownloadUrl"),
                    InternalVersion = latest.Value<int>("InternalVersion"),
                }
            });
        }

        object GetReminders(Request r)
        {
            int cid = CustomerIdOf(r);
            var read = new HashSet<int>((Store.Get<JObject>("remindersread", cid.ToString(CultureInfo.InvariantCulture))?["IDs"] as JArray ?? new JArray()).Select(t => (int)t));
            var list = SeedArray("reminders").OfType<JObject>().Concat(Store.All<JObject>("reminders")).ToList();
            if (r.Bool("IsOnlyPopup")) list = list.Where(x => (x.Value<bool?>("IsPopup") ?? false) && !read.Contains(x.Value<int>("ID"))).ToList();
            int size = Math.Max(1, r.Int("PageSize", 10)), index = Math.Max(1, r.Int("PageIndex", 1));
            var page = list.Skip((index - 1) * size).Take(size).Select(x => new { Title = x.Value<string>("Title"), Url = x.Value<string>("Url") }).ToList();
            return Reply.Ok(new { RecordCount = list.Count, Reminders = page });
        }

        object ReadReminder(Request r)
        {
            int cid = CustomerIdOf(r);
            if (AccountOf(cid) == null) return Reply.Fail(NoAccount);
            var key = cid.ToString(CultureInfo.InvariantCulture);
            var o = Store.Get<JObject>("remindersread", key) ?? new JObject { ["IDs"] = new JArray() };
            int id = r.Int("ReminderID");
            var ids = (JArray)o["IDs"];
            if (!ids.Any(t => (int)t == id)) ids.Add(id);
            Store.Put("remindersread", key, o);
            return Reply.Ok();
        }

        object GetCompanyIntroductions(Request r)
        {
            var a = AccountOf(CustomerIdOf(r));
            if (a == null) return Reply.Fail(NoAccount);
            var company = CompanyOf(a.CompanyID);
            var folders = company?["IntroductionFolders"] as JArray ?? new JArray();
            return Reply.Ok(new
            {
                IsEnableIntroduction = folders.Count > 0,
                IntroductionTitle = company?.Value<string>("IntroductionTitle"),
                Folders = folders,
            });
        }

        object CustomerEnquiry(Request r)
        {
            var phone = r.Str("PhoneNumber").Trim();
            var name = r.Str("Name").Trim();
            if (phone.Length == 0 || name.Length == 0) return Reply.Fail("请填写姓名和电话 (name and phone number needed)");
            int id = Store.NextId("enquiry");
            Store.Put("enquiries", id.ToString(CultureInfo.InvariantCulture), new JObject
            {
                ["ID"] = id,
                ["CustomerID"] = CustomerIdOf(r),
                ["Name"] = name,
                ["PhoneNumber"] = phone,
                ["ClientType"] = r.Int("ClientType"),
                ["CreatedOn"] = NowText(),
            });
            Say("enquiry " + id + " from " + name + " (" + phone + ")");
            return Reply.Ok();
        }
    }
}
