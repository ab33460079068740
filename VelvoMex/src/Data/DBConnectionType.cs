namespace VelvoMex.Data
{
    /// <summary>
    /// Database Connection의 종류
    /// </summary>
    public enum DBConnectionType
    {
        /// <summary>
        /// app.config나 web.config 의 appSetting에 설정되어 있는 ConnectionStrings의 key 을 찾아 연결한다.
        /// </summary>
        ConnectionKey = 0,
        /// <summary>
        /// 직접 ConnectionStrings 문구를 입력할 수 있다.
        /// </summary>
        ConnectionString = 1,
        /// <summary>
        /// app.config나 web.config 의 appSetting에 설정되어 있는 ConnectionStrings 전체를 불러온다.
        /// </summary>
        Connection = 2,
    }
}
