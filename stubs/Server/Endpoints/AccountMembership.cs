// Stands in for the maker's web service: membership upgrade (fee plans, payment QR order, payment polling)
// and the registration gift pack. There is no payment provider: an order is paid only when a test's own call
// (ServiceState.SetMembership) has set the membership after the order was made.
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public sealed partial class Service
    {
        const string Y = "/api/YZApp/";

        void RegisterMembership()
        {
            Route(Y + "GetUpgradeFeeConfs", GetUpgradeFeeConfs);
            Route(Y + "LicenseMemberShipGetQCUrl", MembershipOrder);
            Route(Y + "MembershipOrderStatus", MembershipOrderStatus);
            Route(A + "GetRegisterCylelixGiftPack", GetRegisterGiftPack);
            Route(A + "SetIsReadRegisterCylelixGiftPack", SetGiftPackRead);
        }

        object GetUpgradeFeeConfs(Request r)
        {
            if (AccountOf(CustomerIdOf(r)) == null) return Reply.Fail(NoAccount);
            int deviceType = r.Int("DeviceType");
            var plans = SeedArray("membershipPlans").OfType<JObject>().ToList();
            // ReturnNotOnlyOneYear false asks for the one-year plan alone
            if (!r.Bool("ReturnNotOnlyOneYear", true)) plans = plans.Where(p => p.Value<int>("PeriodType") == 12).ToList();
            return Reply.Ok(plans.Select(p => new
            {
                Title = p.Value<string>("Title"),
                PeriodType = p.Value<int>("PeriodType"),
                TitleImageUrl = p.Value<string>("TitleImageUrl"),
                FreeRenderAmount = p.Value<int>("FreeRenderAmount"),
                FeeAmount = p.Value<double>("FeeAmount"),
                DeviceType = deviceType,
                Promotions = new object[0],
            }).ToList());
        }

        object MembershipOrder(Request r)
        {
            int cid = CustomerIdOf(r);
            if (AccountOf(cid) == null) return Reply.Fail(NoAccount);
            int period = r.Int("PeriodType", -1);
            var plan = SeedArray("membershipPlans").OfType<JObject>().FirstOrDefault(p => p.Value<int>("PeriodType") == period);
            if (plan == null) return Reply.Fail("没有这个会员套餐 (no such membership plan)");
            int id = Store.NextId("membershiporder");
            Store.Put("membershiporders", id.ToString(CultureInfo.InvariantCulture), new JObject
            {
                ["OrderID"] = id,
                ["CustomerID"] = cid,
                ["PeriodType"] = period,
                ["FeeAmount"] = plan.Value<double>("FeeAmount"),
                ["CreatedOnUtc"] = DateTime.UtcNow,
            });
            Say("membership order " + id + " for customer " + cid + ": " + plan.Value<string>("Title") + " " + plan.Value<double>("FeeAmount").ToString(CultureInfo.InvariantCulture) + " (no payment provider: it stays unpaid)");
            // the QR image: there is no payment provider, so it is a blank image
            var qr = Store.SaveFile("membership/" + id + ".png", Png.Blank(256, 256, 255, 255, 255));
            return Reply.Ok(new
            {
                QCUrl = qr,
                ProcessQueryUrl = BaseUrl + Y + "MembershipOrderStatus?order=" + id + "&step=1",
                ProcessManualQueryUrl = BaseUrl + Y + "MembershipOrderStatus?order=" + id + "&step=2",
            });
        }

        /// <summary>The payment poll (VipPanel reads QCReponseResultData: IsSuccess, JsonResult.Status 1 = paid).</summary>
        object MembershipOrderStatus(Request r)
        {
            r.Query.TryGetValue("order", out var idText);
            var order = string.IsNullOrEmpty(idText) ? null : Store.Get<JObject>("membershiporders", idText);
            if (order == null) return new JObject { ["IsSuccess"] = false, ["ErrorMessage"] = "no such order", ["JsonResult"] = null };
            var a = AccountOf(order.Value<int>("CustomerID"));
            var created = order.Value<DateTime>("CreatedOnUtc");
            bool paid = a != null && a.MembershipSetOn.HasValue && a.MembershipSetOn.Value >= created && IsMember(a);
            var result = new JObject
            {
                ["Status"] = paid ? 1 : 2,
                ["StatusDescription"] = paid ? "paid" : "waiting for payment",
                ["TransResult"] = paid ? new JObject
                {
                    ["OrderID"] = order.Value<int>("OrderID"),
                    ["PaidTime"] = DateText(a.MembershipSetOn),
                    ["MemberShipExpriedOn"] = DateText(a.MembershipExpiresOn),
                    ["RenderCoinAccountBalance"] = 0,
                    ["PaymentVendor"] = null,
                    ["PaymentVendorTransRef"] = null,
                } : null,
            };
            return new JObject { ["IsSuccess"] = true, ["ErrorMessage"] = "", ["JsonResult"] = result };
        }

        object GetRegisterGiftPack(Request r)
        {
            var a = AccountOf(CustomerIdOf(r));
            if (a == null) return Reply.Fail(NoAccount);
            // the gift is membership days and render coins: membership stays unpaid on the stand-in
            return Reply.Fail("注册礼包活动未开放 (no registration gift pack on this service)");
        }

        object SetGiftPackRead(Request r)
        {
            var a = AccountOf(CustomerIdOf(r));
            if (a == null) return Reply.Fail(NoAccount);
            a.IsReadRegisterGiftPack = true;
            SaveAccount(a);
            return Reply.Ok();
        }
    }
}
