/*
 * Each new instance is handed to Initialize as soon as it is constructed.
 */
namespace RuntimeSupport
{
    internal partial class RuntimeHelper
    {
        public RuntimeHelper()
        {
            Initialize(this);
        }

        private static bool initialized;
    }
}
