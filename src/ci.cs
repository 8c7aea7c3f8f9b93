/*
 * Its static constructor makes the same vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.vEB6drODu call on
 * first use.
 */
using cH8IXcwQY4Peh2qpAn;

internal class RuntimeInitializer
{
    static RuntimeInitializer()
    {
        vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.vEB6drODu();
    }
}
