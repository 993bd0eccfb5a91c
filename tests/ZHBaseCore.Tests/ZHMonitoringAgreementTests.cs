/*
 * Checks the CAN monitoring protocol frame by frame: each request builder must produce an exact
 * extended frame, each verifier must accept a matching reply, and each parser must turn the reply
 * bytes into values. Request ids end in F5F4, and reply ids end in F4 followed by the device id,
 * which is where parsers take DeviceId from. The last tests cover rejected frames, for which
 * verify and parse return failed responses instead of throwing.
 */
using System;
using System.Linq;
using ZHBaseCore.BaseModels;
using ZHBaseCore.ZHAgreement.Agreements;
using ZHBaseCore.ZHAgreement.Interfaces;
using ZHBaseCore.ZHAgreement.Models;
using Xunit;

namespace ZHBaseCore.Tests
{
    public class ZHMonitoringAgreementTests
    {
        private readonly IMonitoringCanAgreement agreement = new ZHMonitoringAgreement();

        /// <summary>
        /// Builds an extended reply whose declared length equals the payload length, so short
        /// payloads reach the parsers' length checks.
        /// </summary>
        private static AgreementRequest<CanMsg> Reply(uint id, params byte[] data)
        {
            return new AgreementRequest<CanMsg>(new CanMsg(id, data, (byte)data.Length, true));
        }

        /// <summary>
        /// Compares the id, the extended flag, every data byte and the declared length, so a
        /// builder that adds padding bytes fails.
        /// </summary>
        private static void AssertFrame(AgreementResponse<CanMsg> response, uint id, params byte[] data)
        {
            Assert.True(response.IsSuccess);
            Assert.Equal(id, response.ResponseData.Id);
            Assert.True(response.ResponseData.IsExtended);
            Assert.Equal(data, response.ResponseData.Data);
            Assert.Equal(data.Length, response.ResponseData.DataLength);
        }

        [Fact]
        public void DeviceSingleEncoding_BuildsRequestAndParsesReply()
        {
            AssertFrame(agreement.DeviceSingleEncodingMsg(new AgreementRequest<byte>(3)), 0x1A90F5F4, 0x01, 0x03, 0x03, 0x01, 0, 0, 0, 0);
            // 0xFF marks success, and the second byte must echo the device id that the frame id's
            // lowest byte also gives, here 3.
            var reply = Reply(0x1A90F403, 0xFF, 0x03, 0, 0, 0, 0, 0, 0);
            Assert.True(agreement.DeviceSingleEncodingMsgVerify(reply).IsSuccess);
            var result = agreement.ParseDeviceSingleEncodingMsg(reply);
            Assert.True(result.IsSuccess);
            Assert.True(result.ResponseData.Result);
            Assert.Equal(3, result.ResponseData.DeviceId);
        }

        [Fact]
        public void EncodingVoltage_ReadsHighByteFirstAndSetsVoltage()
        {
            AssertFrame(agreement.GetEncodingVoltageMsg(), 0x1A91F5F4, 0x00);
            var reply = Reply(0x1A91F403, 0x12, 0x34);
            Assert.True(agreement.EncodingVoltageMsgVerify(reply).IsSuccess);
            var voltage = agreement.ParseEncodingVoltageMsg(reply);
            Assert.True(voltage.IsSuccess);
            Assert.Equal(0x12, voltage.ResponseData.VoltageByteHigh);
            Assert.Equal(0x34, voltage.ResponseData.VoltageByteLow);
            // The value is the high byte times 256 plus the low byte: 0x12 and 0x34 give 0x1234,
            // which is 4660.
            Assert.Equal(0x1234, voltage.ResponseData.VoltageValue);

            var setting = new EncodingByte { VoltageByteHigh = 0x12, VoltageByteLow = 0x34, EncodingId = 5 };
            AssertFrame(agreement.DeviceVoltageEncodingMsg(new AgreementRequest<EncodingByte>(setting)), 0x1A92F5F4, 0x12, 0x34, 0x05);
            // The reply id ends in 05 for encoding id 5, and its payload is FF followed by the
            // same id.
            var setReply = Reply(0x1A92F405, 0xFF, 0x05);
            Assert.True(agreement.DeviceVoltageEncodingMsgVerify(setReply).IsSuccess);
            var result = agreement.ParseDeviceVoltageEncodingResultMsg(setReply);
            Assert.True(result.ResponseData.Result);
            Assert.Equal(5, result.ResponseData.DeviceId);
        }

        [Fact]
        public void Version_ParsesSoftwareAndDate()
        {
            AssertFrame(agreement.ReadVersionMsg(), 0x11A8F5F4, 0x00);
            // Bytes 1, 0, 12 form the software version 1.0.12 and bytes 25, 6, 30 form the date
            // 20250630; the complete version joins the two with an underscore.
            var reply = Reply(0x11A8F403, 1, 0, 12, 25, 6, 30, 0, 0);
            Assert.True(agreement.VersionMsgVerify(reply).IsSuccess);
            var version = agreement.ParseVersionMsg(reply).ResponseData;
            Assert.Equal("1.0.12", version.VersionSoftware);
            Assert.Equal("20250630", version.VersionDate);
            Assert.Equal("1.0.12_20250630", version.VersionComplete);
            Assert.Equal(3, version.DeviceId);
        }

        [Fact]
        public void SelfCheck_ListsFaultsFromLowestBit()
        {
            AssertFrame(agreement.DeviceSelfCheckMsg(), 0x11A7F5F4, 0x00);
            var healthy = Reply(0x11A7F403, 0x00, 0, 0, 0, 0, 0, 0, 0);
            Assert.True(agreement.DeviceSelfCheckMsgVerify(healthy).IsSuccess);
            Assert.True(agreement.ParseDeviceSelfCheckMsg(healthy).IsSuccess);

            // 0x09 sets bits 0 and 3, so two faults are listed from the lowest bit up, the
            // temperature sensor and the carbon monoxide sensor; any fault makes the response fail
            // while it still carries the list.
            var faulty = agreement.ParseDeviceSelfCheckMsg(Reply(0x11A7F403, 0x09, 0, 0, 0, 0, 0, 0, 0));
            Assert.False(faulty.IsSuccess);
            Assert.Equal(new[] { "温度传感器故障", "一氧化碳传感器故障" }, faulty.ResponseData.SelfCheckResult);
        }

        [Fact]
        public void SensorTypeAndCount_ReadsHighNibbleOfEachByte()
        {
            AssertFrame(agreement.GetSensorTypeAndCountMsg(), 0x11ADF5F4, 0x00);
            // Each byte's high nibble is a count, in the order temperature, smoke, CO, hydrogen,
            // alcohol, air pressure; 0x1F still gives 1 because the low nibble is ignored.
            var reply = Reply(0x11ADF403, 0x21, 0x10, 0x30, 0x00, 0x1F, 0x40, 0, 0);
            Assert.True(agreement.GetSensorTypeAndCountMsgVerify(reply).IsSuccess);
            var counts = agreement.ParseGetSensorTypeAndCountMsg(reply).ResponseData.SensorTypeAndCount;
            Assert.Equal(2, counts[SensorTypes.Temperature]);
            Assert.Equal(1, counts[SensorTypes.Smoke]);
            Assert.Equal(3, counts[SensorTypes.CO]);
            Assert.Equal(0, counts[SensorTypes.Hydrogen]);
            Assert.Equal(1, counts[SensorTypes.Alcohol]);
            Assert.Equal(4, counts[SensorTypes.AirPressure]);
        }

        private static void AssertSensor(AgreementResponse<CanMsg> request, Func<AgreementRequest<CanMsg>, AgreementResponse> verify,
            Func<AgreementRequest<SensorRequestModel>, AgreementResponse<SensorResponseModel>> parse, uint requestId, params double[] expected)
        {
            AssertFrame(request, requestId, 0x00);
            // The reply id keeps the upper 16 bits of the request id and ends in F403, so
            // 0x11A1F5F4 is answered by 0x11A1F403 from device 3; the payload holds 0x1770 (6000)
            // and 0x03E8 (1000) as big-endian words.
            var reply = new CanMsg((requestId & 0xFFFF0000) | 0xF403, new byte[] { 0x17, 0x70, 0x03, 0xE8, 0, 0, 0, 0 }, 8, true);
            Assert.True(verify(new AgreementRequest<CanMsg>(reply)).IsSuccess);
            // SensorCount 2 reads only the first two words, and the trailing zero bytes are
            // ignored.
            var result = parse(new AgreementRequest<SensorRequestModel>(new SensorRequestModel { CanMsgInfo = reply, SensorCount = 2 }));
            Assert.True(result.IsSuccess);
            Assert.Equal(3, result.ResponseData.DeviceId);
            // Values are rounded to six places so that the scaled doubles compare exactly.
            Assert.Equal(expected, result.ResponseData.SensorValues.Select(v => Math.Round(v, 6)));
        }

        [Fact]
        public void SensorReadings_ScaleEachType()
        {
            // The same raw 6000 and 1000 scale per type: temperature gives 20 and -30, alcohol
            // gives 7.326 and 1.221, while smoke, hydrogen and CO keep the raw numbers.
            AssertSensor(agreement.ReadTemperatureMsg(), agreement.TemperatureMsgVerify, agreement.ParseTemperatureMsg, 0x11A1F5F4, 20, -30);
            AssertSensor(agreement.ReadSmokeMsg(), agreement.SmokeMsgVerify, agreement.ParseSmokeMsg, 0x11A2F5F4, 6000, 1000);
            AssertSensor(agreement.ReadAlcoholMsg(), agreement.AlcoholMsgVerify, agreement.ParseAlcoholMsg, 0x11A3F5F4, 7.326, 1.221);
            AssertSensor(agreement.ReadHydrogenMsg(), agreement.HydrogenMsgVerify, agreement.ParseHydrogenMsg, 0x11A4F5F4, 6000, 1000);
            AssertSensor(agreement.ReadCOMsg(), agreement.COMsgVerify, agreement.ParseCOMsg, 0x11A5F5F4, 6000, 1000);
        }

        [Fact]
        public void AlarmAndClearFault_ParseReplies()
        {
            // For device 3 the alarm request carries 01 FE, and the reply must repeat both bytes
            // for AlarmStatus to be true.
            AssertFrame(agreement.TriggerAlarmMsg(new AgreementRequest<byte>(3)), 0x11A6F5F4, 0x01, 0xFE);
            var alarm = Reply(0x11A6F403, 0x01, 0xFE);
            Assert.True(agreement.TriggerAlarmMsgVerify(alarm).IsSuccess);
            Assert.True(agreement.ParseTriggerAlarmMsg(alarm).ResponseData.AlarmStatus);

            AssertFrame(agreement.ClearFaultMsg(), 0x11A9F5F4, 0x00);
            // An all-zero reply counts as cleared; the device id again comes from the frame id.
            var clear = Reply(0x11A9F403, 0, 0, 0, 0, 0, 0, 0, 0);
            Assert.True(agreement.ClearFaultMsgVerify(clear).IsSuccess);
            var cleared = agreement.ParseClearFaultMsg(clear).ResponseData;
            Assert.True(cleared.ClearFaultStatus);
            Assert.Equal(3, cleared.DeviceId);
        }

        [Fact]
        public void COSensitivity_ReadAndWrite()
        {
            AssertFrame(agreement.COSensitivityReadMsg(), 0x11AAF5F4, 0, 0, 0, 0, 0);
            // A read reply is mode 00, status FF, device 03, then the value 0x04B0 (1200), which
            // reads as 1.2.
            var read = Reply(0x11AAF403, 0x00, 0xFF, 0x03, 0x04, 0xB0);
            Assert.True(agreement.COSensitivityReadMsgVerify(read).IsSuccess);
            Assert.Equal(1.2, agreement.ParseCOSensitivityReadMsg(read).ResponseData.SensitivityValue, 6);

            var setting = new COSensitivityInfo { DeviceId = 3, SensitivityValueHigh = 0x03, SensitivityValueLow = 0xE8 };
            // The write frame is mode 01, a zero byte, the device id, then the value bytes high
            // first; 0x03E8 is 1000, which reads back as 1.0.
            AssertFrame(agreement.COSensitivityWriteMsg(new AgreementRequest<COSensitivityInfo>(setting)), 0x11AAF5F4, 0x01, 0x00, 0x03, 0x03, 0xE8);
            var write = Reply(0x11AAF403, 0x01, 0xFF, 0x03, 0x03, 0xE8);
            Assert.True(agreement.COSensitivityWriteMsgVerify(write).IsSuccess);
            var written = agreement.ParseCOSensitivityWriteMsg(write).ResponseData;
            Assert.Equal(1.0, written.SensitivityValue, 6);
            Assert.Equal(0xE8, written.SensitivityValueLow);
        }

        [Fact]
        public void COZero_ReadAndCalibrate()
        {
            AssertFrame(agreement.COZeroReadMsg(), 0x11ABF5F4, 0, 0, 0);
            // The zero read reply carries two words after mode, status and device: 0x01F4 (500)
            // gives COValue 0.5 and 0x03E8 gives ZeroVoltage 1.0.
            var read = Reply(0x11ABF403, 0x00, 0xFF, 0x03, 0x01, 0xF4, 0x03, 0xE8);
            Assert.True(agreement.COZeroCalibrationMsgVerify(read).IsSuccess);
            var zero = agreement.ParseCOZeroReadMsg(read).ResponseData;
            Assert.Equal(0.5, zero.COValue, 6);
            Assert.Equal(1.0, zero.ZeroVoltage, 6);

            // Calibration is requested with 01 00 01; the last word of its reply, 0x0258, is 600
            // and reads as a zero voltage of 0.6.
            AssertFrame(agreement.COZeroCalibrationMsg(), 0x11ABF5F4, 0x01, 0x00, 0x01);
            var calibration = Reply(0x11ABF403, 0x01, 0xFF, 0x03, 0x00, 0x00, 0x02, 0x58);
            Assert.True(agreement.COZeroCalibrationMsgVerify(calibration).IsSuccess);
            var calibrated = agreement.ParseCOZeroCalibrationMsg(calibration).ResponseData;
            Assert.True(calibrated.CalibrationResult);
            Assert.Equal(0.6, calibrated.ZeroVoltage, 6);
        }

        [Theory]
        [InlineData(0x11A8F403u, 3)]
        [InlineData(0x1A90F4FFu, 255)]
        [InlineData(0x0A90F403u, 0)]
        public void ParseExtendedMsgId_TakesLowestByte(uint id, byte expected)
        {
            // The first two cases return the lowest byte, while the third shows that an id with
            // top byte 0x0A yields 0 instead of its low byte 03.
            Assert.Equal(expected, agreement.ParseExtendedMsgId(id));
        }

        [Theory]
        [InlineData(0x11A1F403u, true, 8, true)]
        [InlineData(0x11A1F403u, false, 8, false)]
        [InlineData(0x11A2F403u, true, 8, false)]
        [InlineData(0x01A1F403u, true, 8, false)]
        [InlineData(0x11A1F403u, true, 7, false)]
        [InlineData(0x11A1F403u, true, 9, false)]
        public void Verify_ChecksFrameTypeIdAndLength(uint id, bool isExtended, int length, bool expected)
        {
            // Only an extended frame with the temperature reply id and exactly 8 data bytes
            // passes; a different message id, a different top byte, 7 bytes or 9 bytes all fail.
            var msg = new CanMsg(id, new byte[length], (byte)length, isExtended);
            Assert.Equal(expected, agreement.TemperatureMsgVerify(new AgreementRequest<CanMsg>(msg)).IsSuccess);
        }

        [Theory]
        [InlineData(false, 0x00, true)]
        [InlineData(false, 0x01, false)]
        [InlineData(true, 0x01, true)]
        [InlineData(true, 0x00, false)]
        public void COSensitivityVerify_ChecksModeByte(bool write, byte mode, bool expected)
        {
            // The first byte is the mode: the read verifier accepts only 00 and the write verifier
            // only 01.
            var reply = Reply(0x11AAF403, mode, 0xFF, 0x03, 0x03, 0xE8);
            var result = write ? agreement.COSensitivityWriteMsgVerify(reply) : agreement.COSensitivityReadMsgVerify(reply);
            Assert.Equal(expected, result.IsSuccess);
        }

        [Fact]
        public void Verify_NullDataIsAFailedResponse()
        {
            // A frame with null data yields a failed response rather than an exception.
            Assert.False(agreement.VersionMsgVerify(new AgreementRequest<CanMsg>(new CanMsg(0x11A8F403, null, 0, true))).IsSuccess);
        }

        /// <summary>
        /// Each case is one reply a parser must refuse: a wrong success marker, an id that is not
        /// echoed, a wrong mode, a payload too short for the fields read, or more sensors than the
        /// frame holds. In that last case RequestData takes the frame back out of the Reply
        /// helper's request, and five 16-bit sensor values would need ten bytes where only eight
        /// exist.
        /// </summary>
        public static TheoryData<string, Func<IMonitoringCanAgreement, BaseResponse>> ParseFailures => new TheoryData<string, Func<IMonitoringCanAgreement, BaseResponse>>
        {
            { "encoding failure marker", a => a.ParseDeviceSingleEncodingMsg(Reply(0x1A90F403, 0x00, 0x03, 0, 0, 0, 0, 0, 0)) },
            { "encoding id not echoed", a => a.ParseDeviceSingleEncodingMsg(Reply(0x1A90F403, 0xFF, 0x04, 0, 0, 0, 0, 0, 0)) },
            { "voltage set failure marker", a => a.ParseDeviceVoltageEncodingResultMsg(Reply(0x1A92F405, 0x00, 0x05)) },
            { "alarm first byte off", a => a.ParseTriggerAlarmMsg(Reply(0x11A6F403, 0x00, 0xFE)) },
            { "alarm second byte off", a => a.ParseTriggerAlarmMsg(Reply(0x11A6F403, 0x01, 0x00)) },
            { "sensitivity read status", a => a.ParseCOSensitivityReadMsg(Reply(0x11AAF403, 0x00, 0x00, 0x03, 0x04, 0xB0)) },
            { "sensitivity write id not echoed", a => a.ParseCOSensitivityWriteMsg(Reply(0x11AAF403, 0x01, 0xFF, 0x04, 0x04, 0xB0)) },
            { "zero read mode", a => a.ParseCOZeroReadMsg(Reply(0x11ABF403, 0x01, 0xFF, 0x03, 0, 0, 0, 0)) },
            { "zero calibration read reply", a => a.ParseCOZeroCalibrationMsg(Reply(0x11ABF403, 0x00, 0xFF, 0x03, 0, 0, 0, 0)) },
            { "short voltage payload", a => a.ParseEncodingVoltageMsg(Reply(0x1A91F403, 0x12)) },
            { "short calibration payload", a => a.ParseCOZeroCalibrationMsg(Reply(0x11ABF403, 0x01, 0xFF, 0x03)) },
            { "more sensors than the frame holds", a => a.ParseTemperatureMsg(new AgreementRequest<SensorRequestModel>(
                new SensorRequestModel { CanMsgInfo = Reply(0x11A1F403, 0, 0, 0, 0, 0, 0, 0, 0).RequestData, SensorCount = 5 })) },
        };

        [Theory]
        [MemberData(nameof(ParseFailures))]
        public void Parse_RejectsBadReplyWithoutThrowing(string reason, Func<IMonitoringCanAgreement, BaseResponse> parse)
        {
            // Each parser must return a failed response with error text instead of throwing,
            // whatever the bad input.
            var result = parse(agreement);
            Assert.False(result.IsSuccess, reason);
            Assert.NotNull(result.ResponseErrorInfo);
        }
    }
}
