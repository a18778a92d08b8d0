// Stands in for the maker's web service: sign-in by one-time code (printed on the console), sign-up,
// automatic sign-in by device ID, sign-out, and the licence calls (which always refuse: no licence is valid here).
using System;
using System.Globalization;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public sealed partial class Service
    {
        const string A = "/api/AngellService/";
        static readonly TimeSpan CodeLifetime = TimeSpan.FromMinutes(10);
        const int MaxWrongTries = 5;
        const string LicenceRefused = "授权码无效 (licence code not valid)";

        partial void RegisterAccount()
        {
            Route(A + "DeviceSendPhoneVerifyCodeWithLogEncrypt", r => SendCode(r, r.Str("PhoneNumber"), false));
            Route(A + "O_DeviceSendEmailVerifyCodeForOversea", r => SendCode(r, r.Str("EmailAddress"), true));
            Route(A + "SendPhoneCode", r => SendCode(r, r.Str("PhoneNumber"), false));
            Route(A + "DeviceLoginAndRegisterEncrypt", r => CodeLogin(r, register: true, fullResult: true));
            Route(A + "DeviceLoginEncrypt", DeviceLoginEncrypt);
            Route(A + "Yz2cCustomerMigrationLogin", r => CodeLogin(r, register: false, fullResult: false));
            Route(A + "DeviceRegister", r => Register(r, withResult: false));
            Route(A + "DeviceRegisterYZApp", r => Register(r, withResult: true));
            Route(A + "DeviceAutoLogin2", r => AutoLogin(r, fullResult: true));
            Route(A + "DeviceAutoLogin", r => AutoLogin(r, fullResult: false));
            Route(A + "DeviceLogoff2", Logoff);
            Route(A + "DeviceLogoff", Logoff);
            // Licence calls: no licence code is valid on the stand-in.
            Route(A + "DeviceLoginByLicenseCode", r => Reply.Fail(LicenceRefused));
            Route(A + "ResetAndAgainBindLicense", r => Reply.Fail(LicenceRefused));
            Route(A + "CustomerAddCompanyLicenseCode", r => Reply.Fail(LicenceRefused));
            Route(A + "CustomerDeleteCompanyLicenseCode", DeleteCompanyLicense);
            RegisterProfile();
            RegisterMembership();
            RegisterCustomers();
            RegisterBootstrap();
            RegisterSupport();
        }

        static string NewCode()
        {
            var b = new byte[4];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(b);
            return (BitConverter.ToUInt32(b, 0) % 1000000).ToString("D6", CultureInfo.InvariantCulture);
        }

        static bool LooksLikeEmail(string s) => s.Contains("@") && s.IndexOf('@') > 0 && s.IndexOf('.', s.IndexOf('@')) > s.IndexOf('@') + 1;

        object SendCode(Request r, string login, bool email)
        {
            login = (login ?? "").Trim();
            if (login.Length == 0) return Reply.Fail(email ? "请输入邮箱 (e-mail address missing)" : "请输入手机号 (phone number missing)");
            if (email && !LooksLikeEmail(login)) return Reply.Fail("邮箱格式不正确 (not an e-mail address)");
            var code = new VerifyCode
            {
                Login = login,
                Code = NewCode(),
                BusinessCaseCode = r.Str("BusinessCaseCode"),
                DeviceID = r.Str("DeviceID"),
                CreatedOn = DateTime.UtcNow,
                ExpiresOn = DateTime.UtcNow + CodeLifetime,
            };
            Store.Put(Codes, LoginKey(login), code);
            Say(string.Format("*** verification code for {0}: {1} (valid {2} minutes)", login, code.Code, (int)CodeLifetime.TotalMinutes));
            // The code goes to the phone / mailbox (here: the console), never into the reply.
            return Reply.Ok(new { IsFake = false, VerificationCode = (string)null });
        }

        /// <summary>null when the code matches the last one sent to this login (and uses it up), else the refusal.</summary>
        string CheckCode(string login, string code)
        {
            var key = LoginKey(login);
            if (key.Length == 0) return "请输入手机号或邮箱 (phone number or e-mail missing)";
            var rec = Store.Get<VerifyCode>(Codes, key);
            if (rec == null) return "请先获取验证码 (request a verification code first)";
            if (rec.ExpiresOn < DateTime.UtcNow) { Store.Delete(Codes, key); return "验证码已过期 (verification code expired)"; }
            if (!string.Equals((code ?? "").Trim(), rec.Code, StringComparison.Ordinal))
            {
                rec.WrongTries++;
                if (rec.WrongTries >= MaxWrongTries) Store.Delete(Codes, key); else Store.Put(Codes, key, rec);
                return "验证码错误 (wrong verification code)";
            }
            Store.Delete(Codes, key);
            return null;
        }

        void BindDevice(Account a, string deviceId, int deviceType)
        {
            Store.Put(Devices, deviceId, new DeviceBinding
            {
                DeviceID = deviceId,
                CustomerID = a.ID,
                SignedIn = true,
                DeviceType = deviceType,
                SignedInOn = NowText(),
            });
            a.LastLoginOn = NowText();
            SaveAccount(a);
        }

        static JObject RangeResult(Account a) => new JObject
        {
            ["CustomerCurrentRangeType"] = a.CurrentRangeType,
            ["CustomerSupportRangeTypes"] = new JArray(a.SupportRangeTypes ?? new int[0]),
        };

        object CodeLogin(Request r, bool register, bool fullResult)
        {
            var login = r.Str("PhoneNumber");
            var deviceId = r.Str("DeviceID");
            if (deviceId.Length == 0) return Reply.Fail("缺少设备号 (device ID missing)");
            var err = CheckCode(login, r.Str("VerifyCode"));
            if (err != null) return Reply.Fail(err);
            var a = AccountByLogin(login);
            if (a == null)
            {
                if (!register) return Reply.Fail("账号不存在 (no such account)");
                a = CreateAccount(login, r.Int("InventationCode"));
            }
            BindDevice(a, deviceId, r.Int("DeviceType"));
            return Reply.Ok(fullResult ? LoginResult(a) : RangeResult(a));
        }

        object DeviceLoginEncrypt(Request r)
        {
            // LoginType 1 (and any licence code) is the licence sign-in: refused.
            if (r.Int("LoginType") == 1 || r.Str("LicenseCode").Length > 0) return Reply.Fail(LicenceRefused);
            return CodeLogin(r, register: false, fullResult: true);
        }

        object Register(Request r, bool withResult)
        {
            var login = r.Str("PhoneNumber");
            var deviceId = r.Str("DeviceID");
            if (deviceId.Length == 0) return Reply.Fail("缺少设备号 (device ID missing)");
            if (AccountByLogin(login) != null) return Reply.Fail("该账号已注册 (already registered)");
            var err = CheckCode(login, r.Str("VerifyCode"));
            if (err != null) return Reply.Fail(err);
            int.TryParse(r.Str("InventationCode"), out var invitation);
            var a = CreateAccount(login, invitation);
            if (r.Int("CompanyID") != 0) { a.CompanyID = r.Int("CompanyID"); SaveAccount(a); }
            BindDevice(a, deviceId, r.Int("DeviceType"));
            return Reply.Ok(withResult ? RangeResult(a) : null);
        }

        object AutoLogin(Request r, bool fullResult)
        {
            var deviceId = r.Str("DeviceID");
            var oldId = r.Str("oldDeviceID");
            DeviceBinding bind = deviceId.Length > 0 ? Store.Get<DeviceBinding>(Devices, deviceId) : null;
            if ((bind == null || !bind.SignedIn) && oldId.Length > 0 && oldId != deviceId)
            {
                var old = Store.Get<DeviceBinding>(Devices, oldId);
                if (old != null && old.SignedIn && deviceId.Length > 0)
                {
                    // the device was signed in under its older identifier: move it to the new one
                    Store.Delete(Devices, oldId);
                    old.DeviceID = deviceId;
                    Store.Put(Devices, deviceId, old);
                    bind = old;
                }
            }
            if (bind == null || !bind.SignedIn) return Reply.Fail("设备未登录，请重新登录 (this device is not signed in)");
            var a = AccountOf(bind.CustomerID);
            if (a == null) return Reply.Fail("账号不存在 (no such account)");
            a.LastLoginOn = NowText();
            var info = r.Str("SystemInfoString");
            if (info.Length > 0) a.LastSystemInfo = info;
            SaveAccount(a);
            return Reply.Ok(fullResult ? LoginResult(a) : RangeResult(a));
        }

        object Logoff(Request r)
        {
            var deviceId = r.Str("DeviceID");
            var bind = deviceId.Length > 0 ? Store.Get<DeviceBinding>(Devices, deviceId) : null;
            if (bind == null || !bind.SignedIn) return Reply.Fail("设备未登录 (this device is not signed in)");
            bind.SignedIn = false;
            bind.SignedOutOn = NowText();
            Store.Put(Devices, deviceId, bind);
            return Reply.Ok();
        }

        object DeleteCompanyLicense(Request r)
        {
            var a = AccountOf(CustomerIdOf(r));
            if (a == null) return Reply.Fail("账号不存在 (no such account)");
            var code = r.Str("CompanyLicenseCode");
            int n = a.ExtraLicenses.RemoveAll(l => string.Equals(l.LicenseCode, code, StringComparison.OrdinalIgnoreCase));
            if (n == 0) return Reply.Fail("没有这个授权码 (no such licence code)");
            SaveAccount(a);
            return Reply.Ok();
        }
    }
}
