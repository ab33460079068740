namespace Ixnefen.Widget.Update
{
    /// <summary>
    /// 외부 모듈을 실행할때 사용되는 UpdateClient에서 파일 전송중 정보를 사용하기 위함
    /// </summary>
    public class TransferingInfo
    {
        private string _Status;
        private long _TransferedLength;
        private long _TransferingLength;
        private string _CurrentFilePath;
        private long _CurrentFileLength;
        private long _TotalLength;
        private int  _TotalFileCount;
        private int  _TotalTransferedFileCount;
        private double  _RemainingSeconds;

        /// <summary>
        /// 코멘트
        /// </summary>
        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        /// <summary>
        /// 지금까지 전송된 파일 사이지
        /// </summary>
        public long TransferedLength
        {
            get { return _TransferedLength; }
            set { _TransferedLength = value; }
        }

        /// <summary>
        /// 지금 전송중인 파일의 얼마큼의 바이트가 전송되었냐
        /// </summary>
        public long TransferingLength
        {
            get { return _TransferingLength; }
            set { _TransferingLength = value; }
        }

        /// <summary>
        /// Two decimal places through Util.GetByteString, e.g. 1536 bytes gives "1.5KB".
        /// </summary>
        public string TransferingLengthToString
        {
            get { return Util.GetByteString(TransferingLength,2); }
        }

        /// <summary>
        /// 지금 전송중인 파일의 경로
        /// </summary>
        public string CurrentFilePath
        {
            get { return _CurrentFilePath; }
            set { _CurrentFilePath = value; }
        }

        /// <summary>
        /// 지금 전송중인 파일의 사이즈를 byte로
        /// </summary>
        public long CurrentFileLength
        {
            get { return _CurrentFileLength; }
            set { _CurrentFileLength = value; }
        }

        public string CurrentFileLengthToString
        {
            get { return Util.GetByteString(CurrentFileLength,2); }
        }

        /// <summary>
        /// The cast truncates, e.g. 999 of 1000 bytes gives 99. CurrentFileLength must be set and
        /// non-zero first, since a zero divisor makes the double result NaN or infinity and the int
        /// cast of that is not a usable percent.
        /// </summary>
        public int CurrentFileLengthPercent
        {
            get { return (int)((TransferingLength * 100d) / CurrentFileLength) ; }
        }

        /// <summary>
        /// 전체 파일 사이즈
        /// </summary>
        public long TotalLength
        {
            get { return _TotalLength; }
            set { _TotalLength = value; }
        }

        public string TotalLengthToString
        {
            get { return Util.GetByteString(TotalLength,2); }
        }

        /// <summary>
        /// 전체 전송된 파일 사이즈+지금전송중인 파일에서 전송된 파일
        /// </summary>
        public long TotalTransferedLength
        {
            // This adds finished files to the current file's partial bytes. TransferedLength must
            // count only finished files, or bytes are counted twice. E.g. 3000 finished plus 500
            // of the current file gives 3500.
            get { return TransferedLength + TransferingLength; }
        }

        public string TotalTransferedLengthToString
        {
            get { return Util.GetByteString(TotalTransferedLength,2); }
        }


        /// <summary>
        /// 전체 파일 수
        /// </summary>
        public int TotalFileCount
        {
            get { return _TotalFileCount; }
            set { _TotalFileCount = value; }
        }

        /// <summary>
        /// 전송된 파일 수
        /// </summary>
        public int TotalTransferedFileCount
        {
            get { return _TotalTransferedFileCount; }
            set { _TotalTransferedFileCount = value; }
        }

        public int TotalLengthPercent
        {
            // Same truncation and non-zero divisor rule as CurrentFileLengthPercent, here for
            // TotalLength.
            get { return (int)((TotalTransferedLength * 100d) / TotalLength); }
        }

        public int TotalFileCountPercent
        {
            // Same rule again. TotalFileCount must be non-zero, e.g. 3 of 8 files gives 37.
            get { return (int)((TotalTransferedFileCount * 100d) / TotalFileCount); }
        }

        /// <summary>
        /// Stored as given. Nothing in this class computes it.
        /// </summary>
        public double RemainingSeconds
        {
            get { return _RemainingSeconds; }
            set { _RemainingSeconds = value; }
        }
    }
}
