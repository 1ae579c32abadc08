namespace SELTALIO.Win
{
    /// <summary>
    /// One local file to upload, and what the server gave it.
    /// </summary>
    public class UploadItem
    {
        public string local_id = "";
        public string upload_id = "";
        public string upload_path = "";
    }
}
