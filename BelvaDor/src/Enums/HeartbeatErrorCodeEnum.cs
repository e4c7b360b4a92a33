namespace BelvaDor.Enums
{
    //心跳连接状态枚举
    public enum HeartbeatErrorCodeEnum
    {
        NotError = 0,

        /// <summary>
        /// Codes are grouped by hundreds: below 100 for connection state, 101 for robot identity,
        /// 201 to 204 for licence failures.
        /// </summary>
        Aborting = 10,
        Stopping = 20,

        WrongRobotGUID = 101,

        NotSetLicense = 201,
        WrongVerifyLicense = 202,
        WrongRobotTypeLicense = 203,
        NotFoundFreeLicense = 204
    }
}
