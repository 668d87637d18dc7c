namespace RuntimeSupport
{
    internal partial class RuntimeHelper
    {
        private static void Initialize(object helper)
        {
            initialized = true;
        }
    }
}
