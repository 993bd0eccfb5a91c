/*
 * Builds and decodes extended-frame CAN messages for a monitoring device that reports temperature,
 * smoke, alcohol, hydrogen, CO and related settings. Each request builder returns a CanMsg whose
 * extended ID ends in F5 F4. Replies are expected to keep the first two ID bytes, then F4, then a
 * final byte that each parser returns as DeviceId. A Verify method screens a reply by frame type,
 * six-hex-digit ID prefix and exact payload length. The matching Parse method then decodes payload
 * bytes into a result model without rechecking the prefix or length. Parse methods catch
 * exceptions and return them inside the response, and multi-byte values are sent high byte first.
 */
using System;
using ZHBaseCore.ZHAgreement.Helpers;
using ZHBaseCore.ZHAgreement.Interfaces;
using ZHBaseCore.ZHAgreement.Models;

namespace ZHBaseCore.ZHAgreement.Agreements
{
    public class ZHMonitoringAgreement : IMonitoringCanAgreement
    {
        #region 私有方法
        private bool ValidateExtendedMsg(CanMsg msg)
        {
            // ToString("X") gives uppercase hex with no leading zeros, so the string has 8
            // characters only when Id is at least 0x10000000. For a value that fits a 29-bit
            // extended ID, that means a top hex digit of 1, which every ID this class sends or
            // expects has.
            string idHex = msg.Id.ToString("X");//转16进制
            // Both conditions must hold: a standard frame or a shorter ID fails here. This check
            // also keeps the Substring(0, 6) call in ParseExtendedResponseId within range.
            if (msg.IsExtended && idHex.Length == 8)
            {

                return true;
            }
            return false;
        }

        private AgreementResponse ParseExtendedResponseId(CanMsg msg, string verifyId, int dataLength)
        {

            // The checks run in order, and the first failure is returned with its own message:
            // frame type and ID width, then ID prefix, then payload length.
            try
            {
                if (!ValidateExtendedMsg(msg))
                {
                    return new AgreementResponse(new Exception("消息类型不符合"), "");
                }
                // Compares the first six hex digits. For example, Id 0x11A8F403 gives "11A8F403",
                // whose prefix is "11A8F4". The last two digits are left free because they are the
                // byte ParseExtendedMsgId returns. The comparison is ordinal and case-sensitive,
                // so verifyId must be written in uppercase, as ToString("X") produces.
                if (!msg.Id.ToString("X").Substring(0, 6).Equals(verifyId))
                {
                    return new AgreementResponse(new Exception("消息ID不符合"), "");
                }
                // The length must match exactly, so a longer payload fails just like a shorter
                // one. A null Data throws, and the catch below turns that into a failure response.
                if (msg.Data.Length != dataLength)
                {
                    return new AgreementResponse(new Exception("消息长度不符合"), "");
                }

                return new AgreementResponse("消息验证成功");

            }
            catch (Exception e)
            {

                return new AgreementResponse(e, "消息验证异常");
            }

        }
        #endregion
        #region IMonitoringCanAgreement实现

        #region 解析

        /// <summary>
        /// 按照标准解析消息ID
        /// </summary>
        /// <param name="msgId"></param>
        public byte ParseExtendedMsgId(uint msgId)
        {
            // Reads the last two hex digits of the ID as a byte. For example, 0x11A8F403 becomes
            // "11A8F403", so "03" gives 3.
            try
            {
                // Substring(6, 2) needs at least 8 hex digits, so any ID below 0x10000000 throws
                // here.
                return Convert.ToByte(msgId.ToString("X").Substring(6, 2), 16);

            }
            catch (Exception)
            {

                // A too-short ID yields 0, which callers cannot tell apart from an ID ending in
                // 00. Parsers that compare this value with a payload byte will then match a byte
                // of 0x00.
                return 0;
            }
        }

        #endregion


        #region IMonitoringCanAgreementCreate实现
        /// <summary>
        ///  设备单项编码
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<CanMsg> DeviceSingleEncodingMsg(AgreementRequest<byte> request)
        {
            byte deviceId = request.RequestData;
            // Only the second payload byte varies, and it carries the caller's byte. The reply is
            // screened by DeviceSingleEncodingMsgVerify against prefix 1A90F4 and an 8-byte
            // length.
            CanMsg encodingMsg = new CanMsg(0x1A90F5F4, new byte[] { 0x01, deviceId, 0x03, 0x01, 0x00, 0x00, 0x00, 0x00 }, 8, true);
            return new AgreementResponse<CanMsg>(encodingMsg, "");
        }


        /// <summary>
        ///  获得编码电压
        /// </summary>
        public AgreementResponse<CanMsg> GetEncodingVoltageMsg()
        {
            // Sends a one-byte zero payload. EncodingVoltageMsgVerify expects a 2-byte reply,
            // which ParseEncodingVoltageMsg then decodes.
            CanMsg encodingMsg = new CanMsg(0x1A91F5F4, new byte[] { 0x00 }, 1, true);
            return new AgreementResponse<CanMsg>(encodingMsg, "");
        }
        /// <summary>
        /// 设备返回的编码电压
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<CanMsg> DeviceVoltageEncodingMsg(AgreementRequest<EncodingByte> request)
        {
            EncodingByte encodingByte = request.RequestData;
            // The bytes go out as high, low, then EncodingId. This is the same high/low order
            // ParseEncodingVoltageMsg uses, so the two voltage bytes it returns can be sent back
            // here unchanged.
            CanMsg encodingMsg = new CanMsg(0x1A92F5F4, new byte[] { encodingByte.VoltageByteHigh, encodingByte.VoltageByteLow, encodingByte.EncodingId }, 3, true);
            return new AgreementResponse<CanMsg>(encodingMsg, "");
        }



        /// <summary>
        /// 读取版本信息
        /// </summary>
        public AgreementResponse<CanMsg> ReadVersionMsg()
        {

            // Requests the version with a one-byte zero payload. ParseVersionMsg reads the first
            // six bytes of the 8-byte reply.
            CanMsg encodingMsg = new CanMsg(0x11A8F5F4, new byte[] { 0x00 }, 1, true);
            return new AgreementResponse<CanMsg>(encodingMsg, "");
        }

        /// <summary>
        /// 设备自检 
        /// </summary>
        public AgreementResponse<CanMsg> DeviceSelfCheckMsg()
        {
            // Requests a self-check. Only byte 0 of the 8-byte reply is decoded, where each bit is
            // a sensor fault flag.
            CanMsg encodingMsg = new CanMsg(0x11A7F5F4, new byte[] { 0x00 }, 1, true);
            return new AgreementResponse<CanMsg>(encodingMsg, "");
        }

        /// <summary>
        /// 获取传感器类型和数量
        /// </summary>
        public AgreementResponse<CanMsg> GetSensorTypeAndCountMsg()
        {
            // The reply carries one byte per sensor kind in bytes 0 to 5, decoded by
            // ParseGetSensorTypeAndCountMsg.
            CanMsg encodingMsg = new CanMsg(0x11ADF5F4, new byte[] { 0x00 }, 1, true);
            return new AgreementResponse<CanMsg>(encodingMsg, "");
        }

        /// <summary>
        /// 读取温度
        /// </summary>
        public AgreementResponse<CanMsg> ReadTemperatureMsg()
        {
            // The temperature, smoke, alcohol, hydrogen and CO reads all send this one-byte zero
            // payload and differ only in the second ID byte (A1 to A5). Their replies hold 2-byte
            // readings in an 8-byte payload.
            CanMsg encodingMsg = new CanMsg(0x11A1F5F4, new byte[] { 0x00 }, 1, true);
            return new AgreementResponse<CanMsg>(encodingMsg, "");
        }
        /// <summary>
        /// 读取烟雾
        /// </summary>
        public AgreementResponse<CanMsg> ReadSmokeMsg()
        {
            // Second ID byte A2. ParseSmokeMsg keeps the readings from the reply as raw 16-bit
            // values.
            CanMsg encodingMsg = new CanMsg(0x11A2F5F4, new byte[] { 0x00 }, 1, true);
            return new AgreementResponse<CanMsg>(encodingMsg, "");
        }
        /// <summary>
        ///  读取酒精
        /// </summary>
        public AgreementResponse<CanMsg> ReadAlcoholMsg()
        {
            // Second ID byte A3. ParseAlcoholMsg scales the readings from the reply.
            CanMsg encodingMsg = new CanMsg(0x11A3F5F4, new byte[] { 0x00 }, 1, true);
            return new AgreementResponse<CanMsg>(encodingMsg, "");
        }
        /// <summary>
        /// 读取氢气
        /// </summary>
        public AgreementResponse<CanMsg> ReadHydrogenMsg()
        {
            // Second ID byte A4. ParseHydrogenMsg keeps the readings from the reply raw.
            CanMsg encodingMsg = new CanMsg(0x11A4F5F4, new byte[] { 0x00 }, 1, true);
            return new AgreementResponse<CanMsg>(encodingMsg, "");
        }
        /// <summary>
        /// 读取一氧化碳
        /// </summary>
        public AgreementResponse<CanMsg> ReadCOMsg()
        {
            // Second ID byte A5. ParseCOMsg keeps the readings from the reply raw.
            CanMsg encodingMsg = new CanMsg(0x11A5F5F4, new byte[] { 0x00 }, 1, true);
            return new AgreementResponse<CanMsg>(encodingMsg, "");
        }

        /// <summary>
        /// 触发报警
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<CanMsg> TriggerAlarmMsg(AgreementRequest<byte> request)
        {
            // The payload is {0x01, 0xFE}. ParseTriggerAlarmMsg treats the alarm as set only when
            // the reply echoes exactly these two bytes.
            CanMsg encodingMsg = new CanMsg(0x11A6F5F4, new byte[] { 0x01, 0xFE }, 2, true);
            return new AgreementResponse<CanMsg>(encodingMsg, "");
        }
        /// <summary>
        /// 清除故障
        /// </summary>
        public AgreementResponse<CanMsg> ClearFaultMsg()
        {
            // The reply to this request is judged by ID alone, because ParseClearFaultMsg never
            // reads the payload.
            CanMsg encodingMsg = new CanMsg(0x11A9F5F4, new byte[] { 0x00 }, 1, true);
            return new AgreementResponse<CanMsg>(encodingMsg, "");
        }

        /// <summary>
        /// 读取一氧化碳灵敏度
        /// </summary>
        public AgreementResponse<CanMsg> COSensitivityReadMsg()
        {
            // Read and write share ID 0x11AAF5F4, and byte 0 selects the operation (0x00 here for
            // read). The remaining bytes are zero so the frame is still 5 bytes, the length the
            // reply must also have.
            CanMsg encodingMsg = new CanMsg(0x11AAF5F4, new byte[] { 0x00,0x00,0x00,0x00,0x00 }, 5, true);
            return new AgreementResponse<CanMsg>(encodingMsg, "");
        }

        /// <summary>
        /// 写入一氧化碳灵敏度
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<CanMsg> COSensitivityWriteMsg(AgreementRequest<COSensitivityInfo> request)
        {
            COSensitivityInfo coSensitivityInfo = request.RequestData;
            // Byte 0 is 0x01 for write and byte 1 is 0x00, followed by DeviceId and the high and
            // low sensitivity bytes. ParseCOSensitivityWriteMsg expects the reply to have 0x01 in
            // byte 0, 0xFF in byte 1 and the device byte in byte 2.
            CanMsg encodingMsg = new CanMsg(0x11AAF5F4, new byte[] { 0x01, 0x00, coSensitivityInfo.DeviceId, coSensitivityInfo.SensitivityValueHigh,coSensitivityInfo.SensitivityValueLow }, 5, true);
            return new AgreementResponse<CanMsg>(encodingMsg, "");
        }

        /// <summary>
        /// 读取一氧化碳零点
        /// </summary>
        public AgreementResponse<CanMsg> COZeroReadMsg()
        {
            // Zero read and zero calibration share ID 0x11ABF5F4 and differ only in byte 0: 0x00
            // for read, 0x01 for calibration. Their replies are 7 bytes.
            CanMsg encodingMsg = new CanMsg(0x11ABF5F4, new byte[] { 0x00,0x00,0x00 }, 3, true);
            return new AgreementResponse<CanMsg>(encodingMsg, "");
        }

        /// <summary>
        /// 写入一氧化碳零点
        /// </summary>
        public AgreementResponse<CanMsg> COZeroCalibrationMsg()
        {
            // Byte 0 is 0x01 to select calibration, and ParseCOZeroCalibrationMsg requires that
            // same 0x01 in the reply.
            CanMsg encodingMsg = new CanMsg(0x11ABF5F4, new byte[] { 0x01,0x00,0x01 }, 3, true);
            return new AgreementResponse<CanMsg>(encodingMsg, "");
        }
        #endregion


        #region IMonitoringCanAgreementVerify

        /// <summary>
        /// 验证单项编码消息
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse DeviceSingleEncodingMsgVerify(AgreementRequest<CanMsg> request)
        {
            // A single-encoding reply must be 8 bytes, although ParseDeviceSingleEncodingMsg reads
            // only bytes 0 and 1.
            return ParseExtendedResponseId(request.RequestData, "1A90F4", 8);
        }
        /// <summary>
        /// 验证获得编码电压消息
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse EncodingVoltageMsgVerify(AgreementRequest<CanMsg> request)
        {
            // Expects 2 bytes, the high and low voltage bytes that ParseEncodingVoltageMsg reads.
            return ParseExtendedResponseId(request.RequestData, "1A91F4", 2);
        }
        /// <summary>
        /// 验证设备返回的编码电压消息
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse DeviceVoltageEncodingMsgVerify(AgreementRequest<CanMsg> request)
        {
            // Expects 2 bytes, a status byte and the device byte that
            // ParseDeviceVoltageEncodingResultMsg checks.
            return ParseExtendedResponseId(request.RequestData, "1A92F4", 2);
        }
        /// <summary>
        /// 验证读取版本信息消息
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse VersionMsgVerify(AgreementRequest<CanMsg> request)
        {
            // Expects 8 bytes; ParseVersionMsg uses bytes 0 to 5.
            return ParseExtendedResponseId(request.RequestData, "11A8F4", 8);
        }
        /// <summary>
        /// 验证设备自检消息
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse DeviceSelfCheckMsgVerify(AgreementRequest<CanMsg> request)
        {
            // Expects 8 bytes; only byte 0 matters to ParseDeviceSelfCheckMsg.
            return ParseExtendedResponseId(request.RequestData, "11A7F4", 8);
        }
        /// <summary>
        /// 验证获取传感器类型和数量
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse GetSensorTypeAndCountMsgVerify(AgreementRequest<CanMsg> request)
        {
            // Expects 8 bytes; ParseGetSensorTypeAndCountMsg uses bytes 0 to 5.
            return ParseExtendedResponseId(request.RequestData, "11ADF4", 8);
        }

        /// <summary>
        /// 验证读取温度
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse TemperatureMsgVerify(AgreementRequest<CanMsg> request)
        {
            // The 8-byte length allows at most four 2-byte readings. With a SensorCount above 4, a
            // sensor parser's index runs past the payload.
            return ParseExtendedResponseId(request.RequestData, "11A1F4", 8);
        }

        /// <summary>
        /// 验证读取烟雾
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse SmokeMsgVerify(AgreementRequest<CanMsg> request)
        {
            // Same 8-byte rule as temperature, with prefix 11A2F4.
            return ParseExtendedResponseId(request.RequestData, "11A2F4", 8);
        }
        /// <summary>
        /// 验证读取酒精
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse AlcoholMsgVerify(AgreementRequest<CanMsg> request)
        {
            // Same 8-byte rule, with prefix 11A3F4.
            return ParseExtendedResponseId(request.RequestData, "11A3F4", 8);
        }

        /// <summary>
        /// 验证读取氢气
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse HydrogenMsgVerify(AgreementRequest<CanMsg> request)
        {
            // Same 8-byte rule, with prefix 11A4F4.
            return ParseExtendedResponseId(request.RequestData, "11A4F4", 8);
        }
        /// <summary>
        /// 验证读取一氧化碳
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse COMsgVerify(AgreementRequest<CanMsg> request)
        {
            // Same 8-byte rule, with prefix 11A5F4.
            return ParseExtendedResponseId(request.RequestData, "11A5F4", 8);
        }

        /// <summary>
        /// 验证触发报警
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse TriggerAlarmMsgVerify(AgreementRequest<CanMsg> request)
        {
            // Expects 2 bytes, matching the {0x01, 0xFE} echo that ParseTriggerAlarmMsg checks.
            return ParseExtendedResponseId(request.RequestData, "11A6F4", 2);
        }
        /// <summary>
        /// 验证清除故障
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse ClearFaultMsgVerify(AgreementRequest<CanMsg> request)
        {
            // Expects 8 bytes, even though ParseClearFaultMsg reads no payload.
            return ParseExtendedResponseId(request.RequestData, "11A9F4", 8);
        }


        
        /// <summary>
        /// 验证读取一氧化碳灵敏度
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse COSensitivityReadMsgVerify(AgreementRequest<CanMsg> request)
        {
            // Read and write replies share prefix 11AAF4 and length 5, so byte 0 is the only thing
            // that tells them apart.
            AgreementResponse verifyResponse = ParseExtendedResponseId(request.RequestData, "11AAF4", 5);
            if (!verifyResponse.IsSuccess)
            {
                // A failure from the prefix or length check is passed back unchanged.
                return verifyResponse;
            }
            // Indexing byte 0 cannot go out of range here, because the length check just required
            // 5 bytes. A value of 0x00 marks a read reply.
            if (request.RequestData.Data[0]!=0)
            {
                verifyResponse= new AgreementResponse(new Exception("消息类型不符合"), "");
            }
            return verifyResponse;
        }

        /// <summary>
        /// 验证写入一氧化碳灵敏度
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse COSensitivityWriteMsgVerify(AgreementRequest<CanMsg> request)
        {
            AgreementResponse verifyResponse = ParseExtendedResponseId(request.RequestData, "11AAF4", 5);
            if (!verifyResponse.IsSuccess)
            {
                return verifyResponse;
            }
            // Requires 0x01, the write marker, so a read reply with 0x00 fails here.
            if (request.RequestData.Data[0] != 1)
            {
                verifyResponse = new AgreementResponse(new Exception("消息类型不符合"), "");
            }
            return verifyResponse;
        }

        /// <summary>
        /// 验证写入一氧化碳零点
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse COZeroCalibrationMsgVerify(AgreementRequest<CanMsg> request)
        {
            // Zero replies must be 7 bytes, matching the Data[0] to Data[6] reads in both CO zero
            // parsers. Byte 0 is not checked here, so read and calibration replies both pass, and
            // the parsers enforce it.
            AgreementResponse verifyResponse = ParseExtendedResponseId(request.RequestData, "11ABF4", 7);
            
            return verifyResponse;
        }
        #endregion


        #region IMonitoringCanAgreementParse

        /// <summary>
        /// 解析设备单项编码结果
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<EncodingResult> ParseDeviceSingleEncodingMsg(AgreementRequest<CanMsg> request)
        {
            try
            {
                CanMsg canMsg = request.RequestData;
                // The device byte comes from the ID, and the reply must confirm it: byte 0 must be
                // 0xFF and byte 1 must equal the device byte. For example, an ID ending 03 with
                // payload {0xFF, 0x03, ...} succeeds with DeviceId 3, while {0xFF, 0x04, ...}
                // gives the ID error.
                byte id = ParseExtendedMsgId(canMsg.Id);
                if (canMsg.Data[0]!=0xFF)
                {
                    // Failure responses still carry an EncodingResult with DeviceId set, so the
                    // caller knows which device failed; Result is left unset.
                    return new AgreementResponse<EncodingResult>(new EncodingResult() { DeviceId = id }, new Exception("单项编码失败"), "");
                }
                if (id!=canMsg.Data[1])
                {
                    return new AgreementResponse<EncodingResult>(new EncodingResult() { DeviceId = id }, new Exception("单项编码ID异常"), "");
                }
                
                return new AgreementResponse<EncodingResult>(new EncodingResult() { Result = true, DeviceId = id }, "单项编码成功");
            }
            catch (Exception e)
            {

                // Reached for a payload shorter than two bytes or a missing message. No
                // EncodingResult is returned in that case.
                return new AgreementResponse<EncodingResult>(e, "单项编码解析异常");
            }


        }
        /// <summary>
        /// 解析获得的编码电压
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<EncodingByte> ParseEncodingVoltageMsg(AgreementRequest<CanMsg> request)
        {
            try
            {
                CanMsg canMsg = request.RequestData;
                // DeviceId comes from the last byte of the ID, and the payload bytes are returned
                // both raw and combined.
                byte id = ParseExtendedMsgId(canMsg.Id);
               
                // Data[0] is the high-order byte of VoltageValue. For example, { 0x12, 0x34 } gives
                // 0x12 * 256 + 0x34 = 4660. A payload shorter than two bytes throws and is caught
                // below.
                return new AgreementResponse<EncodingByte>(new EncodingByte() { DeviceId = id, VoltageByteHigh = canMsg.Data[0], VoltageByteLow = canMsg.Data[1],VoltageValue= canMsg.Data[0]*256+ canMsg.Data[1] }, "编码电压成功");
            }
            catch (Exception  e)
            {

                return new AgreementResponse<EncodingByte>(e,"编码电压解析异常");
            }

          

        }

        /// <summary>
        /// 解析编码结果
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<EncodingResult> ParseDeviceVoltageEncodingResultMsg(AgreementRequest<CanMsg> request)
        {
            try
            {
                CanMsg canMsg = request.RequestData;
                byte id = ParseExtendedMsgId(canMsg.Id);
                // Uses the same checks as ParseDeviceSingleEncodingMsg: status 0xFF in byte 0,
                // then byte 1 equal to the ID's last byte. The 2-byte reply length that
                // DeviceVoltageEncodingMsgVerify enforces covers both reads.
                if (canMsg.Data[0] != 0xFF)
                {
                    return new AgreementResponse<EncodingResult>(new EncodingResult() { DeviceId = id }, new Exception("电压编码失败"), "");
                }
                if (id != canMsg.Data[1])
                {
                    return new AgreementResponse<EncodingResult>(new EncodingResult() { DeviceId = id }, new Exception("电压编码ID异常"), "");
                }

                return new AgreementResponse<EncodingResult>(new EncodingResult() { Result = true, DeviceId = id }, "电压编码成功");
            }
            catch (Exception e)
            {

                return new AgreementResponse<EncodingResult>(e, "电压编码解析异常");
            }

        }

        /// <summary>
        /// 解析硬件版本信息
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<VersionInfo> ParseVersionMsg(AgreementRequest<CanMsg> request)
        {
            try
            {
                CanMsg canMsg = request.RequestData;
                byte id = ParseExtendedMsgId(canMsg.Id);
                VersionInfo versionInfo = new VersionInfo { DeviceId = id };
                // Bytes 0 to 2 are written as plain decimal numbers joined by dots; for example,
                // {1, 0, 12} gives "1.0.12".
                versionInfo.VersionSoftware = string.Format("{0}.{1}.{2}", canMsg.Data[0], canMsg.Data[1], canMsg.Data[2]);
                // After a literal "20", bytes 3 to 5 are each padded to at least two decimal
                // digits, so 5 becomes "05". A byte of 100 or more prints three digits and
                // lengthens the string.
                versionInfo.VersionDate = string.Format("20{0:00}{1:00}{2:00}", canMsg.Data[3], canMsg.Data[4], canMsg.Data[5]);
                // Joins the two strings with an underscore. A payload under six bytes has already
                // thrown above and is caught below.
                versionInfo.VersionComplete = versionInfo.VersionSoftware + "_"+versionInfo.VersionDate;
                return new AgreementResponse<VersionInfo>(versionInfo, "版本解析成功");
            }
            catch (Exception ex)
            {

                return new AgreementResponse<VersionInfo>(ex, "版本解析异常");
            }


        }
        /// <summary>
        /// 解析设备自检
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<DeviceSelfCheckInfo> ParseDeviceSelfCheckMsg(AgreementRequest<CanMsg> request)
        {
            try
            {
                CanMsg canMsg = request.RequestData;
                byte id = ParseExtendedMsgId(canMsg.Id);

                DeviceSelfCheckInfo deviceSelfCheckInfo = new DeviceSelfCheckInfo() { SelfCheckStatus = true,DeviceId = id };
                // Only byte 0 of the payload is decoded. Each of the first five entries
                // ByteToBinaryArray returns for it that equals 1 adds one fault text, in the order
                // temperature, smoke, alcohol, CO, hydrogen.
                int[] bits = CanMsgConvert.ByteToBinaryArray(canMsg.Data[0], true);
                if (bits[0]==1)
                {
                   deviceSelfCheckInfo.SelfCheckResult.Add("温度传感器故障");
                }
                if (bits[1] == 1)
                {
                    deviceSelfCheckInfo.SelfCheckResult.Add("烟雾传感器故障");
                }
                if (bits[2] == 1)
                {
                    deviceSelfCheckInfo.SelfCheckResult.Add("酒精传感器故障");
                }
                if (bits[3] == 1)
                {
                    deviceSelfCheckInfo.SelfCheckResult.Add("一氧化碳传感器故障");
                }
                if (bits[4] == 1)
                {
                    deviceSelfCheckInfo.SelfCheckResult.Add("氢气传感器故障");
                }
                // Any fault turns the result into a failure response that still carries the info
                // and its fault list. No faults means success.
                if (deviceSelfCheckInfo.SelfCheckResult.Count>0)
                {
                    return new AgreementResponse<DeviceSelfCheckInfo>(deviceSelfCheckInfo, new Exception("自检失败"), "");
                }

                return new AgreementResponse<DeviceSelfCheckInfo>(deviceSelfCheckInfo, "自检成功");
            }
            catch (Exception ex)
            {

                return new AgreementResponse<DeviceSelfCheckInfo>(ex, "自检解析异常");
            }


        }

        /// <summary>
        /// 解析获取传感器类型和数量
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<SensorTypeAndCountInfo> ParseGetSensorTypeAndCountMsg(AgreementRequest<CanMsg> request)
        {
            try
            {
                CanMsg canMsg = request.RequestData;
                // Bytes 0 to 5 map in order to temperature, smoke, CO, hydrogen, alcohol and air
                // pressure. Only the first element of each nibble pair is stored, and bytes 6 and
                // 7 are not read.
                byte id = ParseExtendedMsgId(canMsg.Id);
                (byte, byte) temperatureValue = CanMsgConvert.ExtractHighAndLowNibbles(canMsg.Data[0]);
                (byte, byte) smokeValue = CanMsgConvert.ExtractHighAndLowNibbles(canMsg.Data[1]);
                (byte, byte) coValue = CanMsgConvert.ExtractHighAndLowNibbles(canMsg.Data[2]);
                (byte, byte) hydrogenValue = CanMsgConvert.ExtractHighAndLowNibbles(canMsg.Data[3]);
                (byte, byte) alcoholValue = CanMsgConvert.ExtractHighAndLowNibbles(canMsg.Data[4]);
                (byte, byte) airPressure = CanMsgConvert.ExtractHighAndLowNibbles(canMsg.Data[5]);
                // The dictionary entries are listed in a different order from the bytes, but the
                // key on each line decides where a value goes; for example, Data[4] lands under
                // Alcohol. The nested initializer writes into the dictionary instance the new
                // object already holds instead of assigning a new one.
                SensorTypeAndCountInfo sensorTypeAndCountInfo = new SensorTypeAndCountInfo
                {
                    DeviceId = id,
                    SensorTypeAndCount = {
                        [SensorTypes.Temperature] = temperatureValue.Item1,
                        [SensorTypes.Smoke] = smokeValue.Item1,
                        [SensorTypes.Alcohol] = alcoholValue.Item1,
                        [SensorTypes.CO] = coValue.Item1,
                        [SensorTypes.Hydrogen] = hydrogenValue.Item1,
                        [SensorTypes.AirPressure] = airPressure.Item1,
                    }
                };
                return new AgreementResponse<SensorTypeAndCountInfo>(sensorTypeAndCountInfo, "获取传感器类型和数量成功");
            }
            catch (Exception ex)
            {

                return new AgreementResponse<SensorTypeAndCountInfo>(ex, "获取传感器类型和数量解析异常");
            }
        }

        /// <summary>
        /// 解析温度信息
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<SensorResponseModel> ParseTemperatureMsg(AgreementRequest<SensorRequestModel> request)
        {
            try
            {
                SensorRequestModel requestModel = request.RequestData;
                CanMsg canMsg = requestModel.CanMsgInfo;
                byte id = ParseExtendedMsgId(canMsg.Id);
                // SensorCount is taken from the request, not from the payload, so the caller
                // decides how many readings to decode.
                SensorResponseModel sensorResponseModel = new SensorResponseModel { DeviceId = id,SensorCount=requestModel.SensorCount };
                // Each reading is two bytes, high first, at offsets 2i and 2i+1 (i + i equals 2 *
                // i). The 8-byte payload allows four readings; a larger count throws, and the
                // catch response discards readings already decoded. A count of 0 yields an empty
                // list.
                for (int i = 0; i < requestModel.SensorCount; i++) {
                   
                    // Divides the raw value by 100 and subtracts 40. For example, {0x1B, 0x58} is
                    // 7000, giving 70.0 - 40 = 30.0; raw 0 gives -40.0 and 0xFFFF gives 615.35.
                    double temperatureConversion = (canMsg.Data[i + i] * 256 + canMsg.Data[2 * i + 1]) / 100.0 - 40;
                    sensorResponseModel.SensorValues.Add(temperatureConversion);
                    
                }
                return new AgreementResponse<SensorResponseModel>(sensorResponseModel, "获取温度数据成功");
            }
            catch (Exception ex)
            {

                return new AgreementResponse<SensorResponseModel>(ex, "温度数据解析异常");
            }
        }
        /// <summary>
        /// 解析烟雾信息
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<SensorResponseModel> ParseSmokeMsg(AgreementRequest<SensorRequestModel> request)
        {
            try
            {
                SensorRequestModel requestModel = request.RequestData;
                CanMsg canMsg = requestModel.CanMsgInfo;
                byte id = ParseExtendedMsgId(canMsg.Id);
                SensorResponseModel sensorResponseModel = new SensorResponseModel { DeviceId = id, SensorCount = requestModel.SensorCount };
                for (int i = 0; i < requestModel.SensorCount; i++)
                {
                   
                    // Smoke readings are kept as the raw 16-bit value from 0 to 65535; for
                    // example, {0x01, 0x2C} is 300.
                    int smokeValue = canMsg.Data[i + i] * 256 + canMsg.Data[2 * i + 1];
                    sensorResponseModel.SensorValues.Add(smokeValue);
                }
                return new AgreementResponse<SensorResponseModel>(sensorResponseModel, "获取烟雾数据成功");
            }
            catch (Exception ex)
            {

                return new AgreementResponse<SensorResponseModel>(ex, "烟雾数据解析异常");
            }
        }
        /// <summary>
        /// 解析酒精信息
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<SensorResponseModel> ParseAlcoholMsg(AgreementRequest<SensorRequestModel> request)
        {
            try
            {
                SensorRequestModel requestModel = request.RequestData;
                CanMsg canMsg = requestModel.CanMsgInfo;
                byte id = ParseExtendedMsgId(canMsg.Id);
                SensorResponseModel sensorResponseModel = new SensorResponseModel { DeviceId = id, SensorCount = requestModel.SensorCount };
                for (int i = 0; i < requestModel.SensorCount; i++)
                {
                    // Divides the raw value by 1000 and multiplies by 1.221. For example, raw 2000
                    // gives 2.0 * 1.221 = 2.442.
                    double smokeValue = (canMsg.Data[i + i] * 256 + canMsg.Data[2 * i + 1]) / 1000.0 *1.221;
                    sensorResponseModel.SensorValues.Add(smokeValue);
                }
                return new AgreementResponse<SensorResponseModel>(sensorResponseModel, "获取酒精数据成功");
            }
            catch (Exception ex)
            {

                return new AgreementResponse<SensorResponseModel>(ex, "酒精数据解析异常");
            }
        }

        /// <summary>
        /// 解析氢气信息
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<SensorResponseModel> ParseHydrogenMsg(AgreementRequest<SensorRequestModel> request)
        {
            try
            {
                SensorRequestModel requestModel = request.RequestData;
                CanMsg canMsg = requestModel.CanMsgInfo;
                byte id = ParseExtendedMsgId(canMsg.Id);
                SensorResponseModel sensorResponseModel = new SensorResponseModel { DeviceId = id,SensorCount = requestModel.SensorCount};
                for (int i = 0; i < requestModel.SensorCount; i++)
                {
                    // Hydrogen readings are kept raw, like smoke, with the same limit of four
                    // readings.
                    int smokeValue = canMsg.Data[i + i] * 256 + canMsg.Data[2 * i + 1];
                    sensorResponseModel.SensorValues.Add(smokeValue);
                }
                return new AgreementResponse<SensorResponseModel>(sensorResponseModel, "获取氢气数据成功");
            }
            catch (Exception ex)
            {

                return new AgreementResponse<SensorResponseModel>(ex, "氢气数据解析异常");
            }
        }
        /// <summary>
        /// 解析一氧化碳信息
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<SensorResponseModel> ParseCOMsg(AgreementRequest<SensorRequestModel> request)
        {
            try
            {
                SensorRequestModel requestModel = request.RequestData;
                CanMsg canMsg = requestModel.CanMsgInfo;
                byte id = ParseExtendedMsgId(canMsg.Id);
                SensorResponseModel sensorResponseModel = new SensorResponseModel { DeviceId = id, SensorCount = requestModel.SensorCount };
                for (int i = 0; i < requestModel.SensorCount; i++)
                {
                    // CO readings are kept raw, with the same offsets and the same limit of four
                    // readings.
                    int smokeValue = canMsg.Data[i + i] * 256 + canMsg.Data[2 * i + 1];
                    sensorResponseModel.SensorValues.Add(smokeValue);
                }
                return new AgreementResponse<SensorResponseModel>(sensorResponseModel, "获取一氧化碳数据成功");
            }
            catch (Exception ex)
            {

                return new AgreementResponse<SensorResponseModel>(ex, "一氧化碳数据解析异常");
            }
        }


        /// <summary>
        /// 解析触发报警信息
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<AlarmInfo> ParseTriggerAlarmMsg(AgreementRequest<CanMsg> request)
        {
            try
            {
                CanMsg canMsg = request.RequestData;
                byte id = ParseExtendedMsgId(canMsg.Id);
                // The alarm counts as set only when the reply repeats the request payload {0x01,
                // 0xFE}. If either byte differs, the result carries the alarm info with
                // AlarmStatus unset, together with an exception.
                if (canMsg.Data[0]!=0x01||canMsg.Data[1] != 0xFE)
                {
                    return new AgreementResponse<AlarmInfo>(new AlarmInfo() { DeviceId = id }, new Exception("报警状态异常"), "");
                }
                return new AgreementResponse<AlarmInfo>(new AlarmInfo() { AlarmStatus = true, DeviceId = id }, "报警成功");
            }
            catch (Exception ex)
            {

                return new AgreementResponse<AlarmInfo>(ex, "报警解析异常");
            }
        }


        /// <summary>
        /// 解析清除故障信息
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<ClearFaultInfo> ParseClearFaultMsg(AgreementRequest<CanMsg> request)
        {
            try
            {
                CanMsg canMsg = request.RequestData;
                byte id = ParseExtendedMsgId(canMsg.Id);
                // Only the ID is read, to fill DeviceId; the payload has no effect. The catch is
                // reached only if the request or its message is missing, because
                // ParseExtendedMsgId handles its own errors.
                return new AgreementResponse<ClearFaultInfo>(new ClearFaultInfo() { ClearFaultStatus = true, DeviceId = id }, "清除故障成功");
            }
            catch (Exception ex)
            {

                return new AgreementResponse<ClearFaultInfo>(ex, "清除故障解析异常");
            }
        }


        /// <summary>
        /// 读取CO灵敏度解析
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<COSensitivityInfo> ParseCOSensitivityReadMsg(AgreementRequest<CanMsg> request)
        {
            try
            {
                CanMsg canMsg = request.RequestData;
                byte id = ParseExtendedMsgId(canMsg.Id);
                // Checks in order that byte 0 is 0x00 (read), byte 1 is 0xFF and byte 2 is the
                // device byte, with a separate message for each failure.
                if (canMsg.Data[0] != 0x00)
                {
                    return new AgreementResponse<COSensitivityInfo>(new COSensitivityInfo() { DeviceId = id }, new Exception("一氧化碳灵敏度读取状态异常"), "");
                }
                if (canMsg.Data[1] != 0xFF)
                {
                    return new AgreementResponse<COSensitivityInfo>(new COSensitivityInfo() { DeviceId = id }, new Exception("一氧化碳灵敏度读取失败"), "");
                }
                if (id != canMsg.Data[2])
                {
                    return new AgreementResponse<COSensitivityInfo>(new COSensitivityInfo() { DeviceId = id }, new Exception("一氧化碳灵敏度读取ID异常"), "");
                }
                byte sensitivityValueHigh = canMsg.Data[3];
                byte sensitivityValueLow = canMsg.Data[4];
                // Reads the value high byte first and divides by 1000; for example, {0x03, 0xE8}
                // is 1000, giving 1.0. The raw bytes are returned as well, so the result can be
                // passed straight to COSensitivityWriteMsg.
                double sensitivityValue = (sensitivityValueHigh*256+sensitivityValueLow)/1000.0;
                return new AgreementResponse<COSensitivityInfo>(new COSensitivityInfo() { DeviceId = id, SensitivityValueHigh = sensitivityValueHigh ,SensitivityValueLow = sensitivityValueLow ,SensitivityValue = sensitivityValue }, "读取一氧化碳灵敏度读取成功");
            }
            catch (Exception ex)
            {

                return new AgreementResponse<COSensitivityInfo>(ex   , "一氧化碳灵敏度读取解析异常");
            }
        }

        /// <summary>
        /// 写入CO灵敏度解析
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<COSensitivityInfo> ParseCOSensitivityWriteMsg(AgreementRequest<CanMsg> request)
        {
            try
            {
                CanMsg canMsg = request.RequestData;
                byte id = ParseExtendedMsgId(canMsg.Id);
                // Uses the same checks as the read parser except that byte 0 must be 0x01. Bytes 3
                // and 4 of the reply are decoded the same way, so the value reported is the one
                // the device returned.
                if (canMsg.Data[0] != 0x01)
                {
                    return new AgreementResponse<COSensitivityInfo>(new COSensitivityInfo() { DeviceId = id }, new Exception("一氧化碳灵敏度写入状态异常"), "");
                }
                if (canMsg.Data[1] != 0xFF)
                {
                    return new AgreementResponse<COSensitivityInfo>(new COSensitivityInfo() { DeviceId = id }, new Exception("一氧化碳灵敏度写入失败"), "");
                }
                if (id != canMsg.Data[2])
                {
                    return new AgreementResponse<COSensitivityInfo>(new COSensitivityInfo() { DeviceId = id }, new Exception("一氧化碳灵敏度写入ID异常"), "");
                }
                byte sensitivityValueHigh = canMsg.Data[3];
                byte sensitivityValueLow = canMsg.Data[4];
                double sensitivityValue = (sensitivityValueHigh * 256 + sensitivityValueLow) / 1000.0;
                return new AgreementResponse<COSensitivityInfo>(new COSensitivityInfo() { DeviceId = id, SensitivityValueHigh = sensitivityValueHigh, SensitivityValueLow = sensitivityValueLow, SensitivityValue = sensitivityValue }, "写入一氧化碳灵敏度成功");
            }
            catch (Exception ex)
            {

                return new AgreementResponse<COSensitivityInfo>(ex, "一氧化碳灵敏度写入解析异常");
            }
        }

        /// <summary>
        /// 读取CO零点解析
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<COZeroCalibrationInfo> ParseCOZeroReadMsg(AgreementRequest<CanMsg> request)
        {
            try
            {
                CanMsg canMsg = request.RequestData;
                byte id = ParseExtendedMsgId(canMsg.Id);
                // Checks that byte 0 is 0x00, byte 1 is 0xFF and byte 2 is the device byte before
                // decoding anything.
                if (canMsg.Data[0] != 0x00)
                {
                    return new AgreementResponse<COZeroCalibrationInfo>(new COZeroCalibrationInfo() { DeviceId = id }, new Exception("一氧化碳零点读取状态异常"), "");
                }
                if (canMsg.Data[1] != 0xFF)
                {
                    return new AgreementResponse<COZeroCalibrationInfo>(new COZeroCalibrationInfo() { DeviceId = id }, new Exception("一氧化碳零点读取失败"), "");
                }
                if (id != canMsg.Data[2])
                {
                    return new AgreementResponse<COZeroCalibrationInfo>(new COZeroCalibrationInfo() { DeviceId = id }, new Exception("一氧化碳零点读取ID异常"), "");
                }

                // Decodes two pairs, each high byte first and divided by 1000: bytes 3 and 4 give
                // COValue, and bytes 5 and 6 give ZeroVoltage. For example, {0x01, 0xF4} is 500,
                // giving 0.5. A payload under seven bytes throws and is caught.
                double coValue = (canMsg.Data[3] * 256 + canMsg.Data[4]) / 1000.0;
                double zeroVoltage = (canMsg.Data[5] * 256 + canMsg.Data[6]) / 1000.0;
                // CalibrationResult is set true on any successful read as well as on calibration.
                return new AgreementResponse<COZeroCalibrationInfo>(new COZeroCalibrationInfo() { DeviceId = id,CalibrationResult = true,COValue = coValue,ZeroVoltage=zeroVoltage}, "一氧化碳零点读取成功");
            }
            catch (Exception ex)
            {

                return new AgreementResponse<COZeroCalibrationInfo>(ex, "一氧化碳零点读取解析异常");
            }
        }

        /// <summary>
        /// 写入CO零点解析
        /// </summary>
        /// <param name="request"></param>
        public AgreementResponse<COZeroCalibrationInfo> ParseCOZeroCalibrationMsg(AgreementRequest<CanMsg> request)
        {
            try
            {
                CanMsg canMsg = request.RequestData;
                byte id = ParseExtendedMsgId(canMsg.Id);
                // Byte 0 must be 0x01. This is the check that tells a calibration reply from a
                // read reply, since COZeroCalibrationMsgVerify does not look at it.
                if (canMsg.Data[0] != 0x01)
                {
                    return new AgreementResponse<COZeroCalibrationInfo>(new COZeroCalibrationInfo() { DeviceId = id }, new Exception("一氧化碳零点校准状态异常"), "");
                }
                if (canMsg.Data[1] != 0xFF)
                {
                    return new AgreementResponse<COZeroCalibrationInfo>(new COZeroCalibrationInfo() { DeviceId = id }, new Exception("一氧化碳零点校准失败"), "");
                }
                if (id != canMsg.Data[2])
                {
                    return new AgreementResponse<COZeroCalibrationInfo>(new COZeroCalibrationInfo() { DeviceId = id }, new Exception("一氧化碳零点校准ID异常"), "");
                }

                // Decodes exactly as ParseCOZeroReadMsg does: bytes 3 and 4, then bytes 5 and 6,
                // each divided by 1000.
                double coValue = (canMsg.Data[3] * 256 + canMsg.Data[4]) / 1000.0;
                double zeroVoltage = (canMsg.Data[5] * 256 + canMsg.Data[6]) / 1000.0;
                return new AgreementResponse<COZeroCalibrationInfo>(new COZeroCalibrationInfo() { DeviceId = id, CalibrationResult = true, COValue = coValue, ZeroVoltage = zeroVoltage }, "一氧化碳零点校准成功");
            }
            catch (Exception ex)
            {

                return new AgreementResponse<COZeroCalibrationInfo>(ex, "一氧化碳零点校准解析异常");
            }
        }
        #endregion

        #endregion
    }
}
