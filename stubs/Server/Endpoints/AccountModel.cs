// Stands in for the maker's web service: its customer accounts (sign-in by one-time code, devices,
// membership, profile). Membership is unpaid unless a test's own call (ServiceState.SetMembership) sets it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    /// <summary>One customer account (collection "accounts", key = ID).</summary>
    public sealed class Account
    {
        public int ID;
        /// <summary>The sign-in name as sent: phone number or e-mail address (the program's AES step leaves it as typed while its key is a placeholder).</summary>
        public string Login;
        public string PhoneNumber;
        public string EmailAddress;
        public string Username;
        public string NickName;
        public string AddressDetail;
        public string ImageUrl;
        public int? IdentityType;
        public int CompanyID;
        public string CompanyName;
        public string PersonalCompanyName;
        public string PersonalCompanyLogoUrl;
        public string LicenseCode;
        public string LicenseExpireDate;
        public List<CompanyLicense> ExtraLicenses = new List<CompanyLicense>();
        /// <summary>Paid membership end (UTC); null = never paid.</summary>
        public DateTime? MembershipExpiresOn;
        /// <summary>When a test's call last set the membership (UTC).</summary>
        public DateTime? MembershipSetOn;
        public bool IsProductModelQCTester;
        public bool OpenVideoRender;
        public int CurrentRangeType = 1;
        public int[] SupportRangeTypes = { 0, 1 };
        public bool DisplayLogoOnBrochure, DisplayLogoOnDesign, DisplayLogoOnQuotation, DontDisplayProductPrice;
        public bool IsReadRegisterGiftPack;
        public bool LogEnabled = true;
        public int InventationCode;
        public int RegisterFromSource;
        public string CreatedOn;
        public string LastLoginOn;
        public string LastSystemInfo;
    }

    public sealed class CompanyLicense
    {
        public int CompanyID;
        public string CompanyName;
        public string CompanyMiniLogoPath;
        public string LicenseCode;
    }

    /// <summary>A device that signed in (collection "devices", key = device ID).</summary>
    public sealed class DeviceBinding
    {
        public string DeviceID;
        public int CustomerID;
        public bool SignedIn;
        public int DeviceType;
        public string SignedInOn;
        public string SignedOutOn;
    }

    /// <summary>A one-time code sent to a phone / e-mail (collection "codes", key = lower-case login).</summary>
    public sealed class VerifyCode
    {
        public string Login;
        public string Code;
        public string BusinessCaseCode;
        public string DeviceID;
        public DateTime CreatedOn;
        public DateTime ExpiresOn;
        public int WrongTries;
    }

    /// <summary>Test hooks (tests only): membership and tester flags of an account.</summary>
    public static class ServiceState
    {
        /// <summary>Sets (or with null clears) the paid membership of a customer of the running service.</summary>
        public static void SetMembership(int customerId, DateTime? expiresOn)
            => (Service.Current ?? throw new InvalidOperationException("no stand-in service is running")).SetMembership(customerId, expiresOn);

        /// <summary>The same on a data folder (for a service in another process: it reads the folder on each request).</summary>
        public static void SetMembership(string dataFolder, int customerId, DateTime? expiresOn)
            => Service.SetMembership(new Store(dataFolder, ""), customerId, expiresOn);

        /// <summary>Makes a customer a product-model QC tester (or not).</summary>
        public static void SetModelTester(int customerId, bool isTester)
            => (Service.Current ?? throw new InvalidOperationException("no stand-in service is running")).SetModelTester(customerId, isTester);
    }

    public sealed partial class Service
    {
        internal const string Accounts = "accounts", Devices = "devices", Codes = "codes", LoginIndex = "logins";
        static readonly object accountGate = new object();

        internal static string NowText() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        internal static string DateText(DateTime? d) => d?.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        public Account AccountOf(int customerId) => customerId == 0 ? null : Store.Get<Account>(Accounts, customerId.ToString(CultureInfo.InvariantCulture));

        public void SaveAccount(Account a) => Store.Put(Accounts, a.ID.ToString(CultureInfo.InvariantCulture), a);

        static string LoginKey(string login) => (login ?? "").Trim().ToLowerInvariant();

        public Account AccountByLogin(string login)
        {
            var key = LoginKey(login);
            if (key.Length == 0) return null;
            var idx = Store.Get<JObject>(LoginIndex, key);
            return idx == null ? null : AccountOf(idx.Value<int>("CustomerID"));
        }

        Account CreateAccount(string login, int inventationCode)
        {
            lock (accountGate)
            {
                var existing = AccountByLogin(login);
                if (existing != null) return existing;
                var a = new Account
                {
                    ID = 10000 + Store.NextId("account"),
                    Login = login.Trim(),
                    InventationCode = inventationCode,
                    CreatedOn = NowText(),
                };
                if (a.Login.Contains("@")) a.EmailAddress = a.Login; else a.PhoneNumber = a.Login;
                a.NickName = a.Login.Contains("@") ? a.Login.Split('@')[0] : "用户" + (a.Login.Length > 4 ? a.Login.Substring(a.Login.Length - 4) : a.Login);
                SaveAccount(a);
                Store.Put(LoginIndex, LoginKey(login), new JObject { ["CustomerID"] = a.ID });
                Say("new account " + a.ID + " for " + a.Login);
                return a;
            }
        }

        /// <summary>Paid membership still running.</summary>
        public bool IsMember(int customerId)
        {
            var a = AccountOf(customerId);
            return a != null && IsMember(a);
        }

        static bool IsMember(Account a) => a.MembershipExpiresOn.HasValue && a.MembershipExpiresOn.Value > DateTime.UtcNow;

        public bool IsModelTester(int customerId) => AccountOf(customerId)?.IsProductModelQCTester ?? false;

        /// <summary>Test hook: sets (or with null clears) the paid membership of a customer.</summary>
        public void SetMembership(int customerId, DateTime? expiresOn) => SetMembership(Store, customerId, expiresOn);

        internal static void SetMembership(Store store, int customerId, DateTime? expiresOn)
        {
            var a = store.Get<Account>(Accounts, customerId.ToString(CultureInfo.InvariantCulture))
                    ?? throw new ArgumentException("no such customer: " + customerId);
            a.MembershipExpiresOn = expiresOn?.ToUniversalTime();
            a.MembershipSetOn = DateTime.UtcNow;
            store.Put(Accounts, customerId.ToString(CultureInfo.InvariantCulture), a);
        }

        /// <summary>Test hook: makes a customer a product-model QC tester (or not).</summary>
        public void SetModelTester(int customerId, bool isTester)
        {
            var a = AccountOf(customerId) ?? throw new ArgumentException("no such customer: " + customerId);
            a.IsProductModelQCTester = isTester;
            SaveAccount(a);
        }

        /// <summary>The login reply's Result (MutilDeviceLoginReponseResultData).</summary>
        internal JObject LoginResult(Account a)
        {
            var company = CompanyOf(a.CompanyID);
            return new JObject
            {
                ["ID"] = a.ID,
                ["Username"] = a.Username,
                ["AddressDetail"] = a.AddressDetail,
                ["ImageUrl"] = a.ImageUrl,
                ["IdentityType"] = a.IdentityType.HasValue ? (JToken)a.IdentityType.Value : JValue.CreateNull(),
                ["NickName"] = a.NickName,
                ["PhoneNumber"] = a.PhoneNumber ?? a.EmailAddress,
                ["LicenseCode"] = a.LicenseCode,
                ["LicenseExpireDate"] = a.LicenseExpireDate,
                ["CompanyID"] = a.CompanyID,
                ["CompanyName"] = company?.Value<string>("CompanyName") ?? a.CompanyName,
                ["CompanyType"] = 0,
                ["CompanyIntroduction"] = null,
                ["CompanyLogo"] = company != null ? LogoUrl(company) : null,
                ["CompanyIpadLogoUrl"] = null,
                ["IsCompanyIntroductionEnabled"] = false,
                ["CompanyIntroductioinTitle"] = null,
                ["IsEnableMinSalePriceDiscount"] = false,
                ["MinSalePriceDiscount"] = null,
                ["PartnerCode"] = null,
                ["DistributorCompanyName"] = null,
                ["IsProductModelQCTester"] = a.IsProductModelQCTester,
                ["YZAppMemberShipExpiredOn"] = DateText(a.MembershipExpiresOn),
                ["IsYZAppMemberShipExpired"] = !IsMember(a),
                ["CustomerCurrentRangeType"] = a.CurrentRangeType,
                ["DisplayLogoOnBrochure"] = a.DisplayLogoOnBrochure,
                ["DisplayLogoOnDesign"] = a.DisplayLogoOnDesign,
                ["DisplayLogoOnQuotation"] = a.DisplayLogoOnQuotation,
                ["dontDisplayProductPrice"] = a.DontDisplayProductPrice,
                ["CustomerSupportRangeTypes"] = new JArray(a.SupportRangeTypes ?? new int[0]),
                ["IsReadRegisterCylelixGiftPack"] = a.IsReadRegisterGiftPack,
                ["OpenVideoRender"] = IsMember(a),   // video renders open with a paid membership
                ["RegisterfromSource"] = a.RegisterFromSource,
            };
        }

        /// <summary>A company of the seed (CompanyID, CompanyName, LogoFile) or null.</summary>
        internal JObject CompanyOf(int companyId)
        {
            if (companyId == 0) return null;
            return SeedArray("companies").OfType<JObject>().FirstOrDefault(c => c.Value<int>("CompanyID") == companyId);
        }

        /// <summary>The URL of a company's logo: a blank square image saved once under files/ (there is no artwork).</summary>
        internal string LogoUrl(JObject company)
        {
            var rel = company.Value<string>("LogoFile") ?? ("logos/" + company.Value<int>("CompanyID") + ".png");
            if (Store.FilePath(rel) == null) return Store.SaveFile(rel, Png.Blank(128, 128, 255, 255, 255));
            return BaseUrl + "/files/" + string.Join("/", rel.Split('/').Select(Uri.EscapeDataString));
        }
    }
}
