namespace RuntimeSupport
{
    internal partial class RuntimeHelper
    {
        private static void Gu0pFg30bDZheQ2A480(object helper)
        {
            initialized = true;
        }
    }
}
