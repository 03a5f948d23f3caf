namespace LegacySystem.IO
{
    /// <summary>
    /// Replacement for the file info on platforms without System.IO
    /// </summary>
    public class FileInfo
    {
        private bool _exists;
        private string _fullName;

        /// <summary>
        /// Both setters are private, so only this class can change these values.
        /// </summary>
        public bool Exists
        {
            get { return _exists; }
            private set { _exists = value; }
        }

        public string FullName
        {
            get { return _fullName; }
            private set { _fullName = value; }
        }
    }
}
