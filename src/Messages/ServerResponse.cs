namespace Messages
{
    /// <summary>
    /// Outcome of a server request: Result when Success, otherwise Error.
    /// </summary>
    public class ServerResponse<T>
    {
        public bool Success;
        public T Result;
        public string Error;
    }
}
