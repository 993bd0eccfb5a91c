/*
 * Runs one temperature exchange end to end from the command line. It builds and prints the read
 * request frame, turns the hex arguments into a reply frame, verifies and parses it, then stores
 * the readings as one passing test run for the given serial number in a new SQLite database. Each
 * step that reports failure stops through Fail, so the database is only touched after the reply
 * has passed verification and parsing. Exit codes are 2 for wrong arguments, 1 for a failed step
 * and 0 on success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ZHBaseCore.BaseModels;
using ZHBaseCore.ZHAgreement.Agreements;
using ZHBaseCore.ZHAgreement.Helpers;
using ZHBaseCore.ZHAgreement.Interfaces;
using ZHBaseCore.ZHAgreement.Models;
using ZHBaseCore.ZHTestDatabase.Models;
using ZHBaseCore.ZHTestDatabase.Services;

namespace ZHBaseCore.Example
{
    /// <summary>
    /// 示例：读取温度应答报文并保存一次测试
    /// 参数：应答帧ID(十六进制) 数据(十六进制) 温度传感器数量 产品序列号，如 11A1F403 17701A2C 2 SN0001
    /// </summary>
    public class Program
    {
        public static async Task<int> Main(string[] args)
        {
            // All four arguments are positional; any other count prints usage and exits with 2
            // before any frame is built.
            if (args.Length != 4)
            {
                Console.WriteLine("usage: <reply id hex> <data hex> <sensor count> <serial number>");
                return 2;
            }

            IMonitoringCanAgreement agreement = new ZHMonitoringAgreement();
            CanMsg request = agreement.ReadTemperatureMsg().ResponseData;
            Console.WriteLine($"request: {request.Id:X8} {CanMsgConvert.ByteArrayToHexString(request.Data, request.DataLength, " ")}");

            // The data string is cut into two-character pieces parsed as base 16 and padded with
            // zeros to 8 bytes, so 17701A2C becomes 17 70 1A 2C 00 00 00 00; the frame is extended
            // and declares length 8, which the temperature verifier requires.
            CanMsg reply = new CanMsg(Convert.ToUInt32(args[0], 16), CanMsgConvert.StringToByteArray(args[1], 2, 16), 8, true);
            AgreementResponse verify = agreement.TemperatureMsgVerify(new AgreementRequest<CanMsg>(reply));
            if (!verify.IsSuccess)
            {
                return Fail("verify", verify);
            }
            // SensorCount decides how many 16-bit big-endian values are read from the data, and
            // the reply id's lowest byte gives DeviceId, so 11A1F403 reports device 3.
            var parsed = agreement.ParseTemperatureMsg(new AgreementRequest<SensorRequestModel>(new SensorRequestModel { CanMsgInfo = reply, SensorCount = int.Parse(args[2]) }));
            if (!parsed.IsSuccess)
            {
                return Fail("parse", parsed);
            }
            Console.WriteLine($"device {parsed.ResponseData.DeviceId}: temperatures {string.Join(", ", parsed.ResponseData.SensorValues)}");

            var service = new SQLiteDBOperateService();
            // A fresh folder per run keeps each database separate; it is left in place and its
            // path is printed at the end.
            string folder = Path.Combine(Path.GetTempPath(), "ZHBaseCore.Example-" + Guid.NewGuid().ToString("N"));
            var init = await service.InitializeDB(folder, "test.db", Path.Combine(AppContext.BaseDirectory, "ZHTestDatabase", "Scripts", "CreateDatabase.sql"));
            if (!init.IsSuccess)
            {
                return Fail("database", init);
            }
            var run = new TestDataWithDetails
            {
                MainData = new TestData { StartTime = DateTime.Now, TestResult = "PASS", StationNumber = "1" },
                Details = parsed.ResponseData.SensorValues.Select((value, i) => new TestDataDetail { TestNumber = i + 1, TestItem = "温度" + (i + 1), ValueUnit = "℃", TestValue = value.ToString(), TestResult = "PASS" }).ToList(),
            };
            var added = await service.AddTestData(new TestProductWithData { Product = new TestProduct { SerialNumber = args[3] }, TestDatas = new List<TestDataWithDetails> { run } });
            if (!added.IsSuccess)
            {
                return Fail("database", added);
            }
            Console.WriteLine($"{args[3]}: {(await service.GetProductTestCount(args[3])).ResponseData} test run(s), {(await service.GetUploadQueue()).ResponseData.Count} in upload queue, database {folder}");
            return 0;
        }

        private static int Fail(string step, BaseResponse response)
        {
            Console.WriteLine($"{step} failed: {response.ResponseInfo} {response.ResponseErrorInfo}");
            return 1;
        }
    }
}
