/*
 * Declares a class whose static constructor calls vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.vEB6drODu
 * on first use of the type; calling the empty Initialize is enough to trigger that call.
 */
using System.Runtime.CompilerServices;

namespace cH8IXcwQY4Peh2qpAn
{
    internal class ModuleInitializerStub
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ModuleInitializerStub()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ModuleInitializerStub()
        {
            vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.vEB6drODu();
        }
    }
}
