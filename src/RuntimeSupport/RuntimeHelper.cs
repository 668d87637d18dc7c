using System.Runtime.CompilerServices;

namespace RuntimeSupport
{
    internal partial class RuntimeHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RuntimeHelper()
        {
            Gu0pFg30bDZheQ2A480(this);
        }

        private static bool initialized;
    }
}
