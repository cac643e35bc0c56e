/*
 * Declares generic callback delegates taking one or two arguments, plus an empty class.
 */
namespace ZenviBex.ContractDataEntity
{
    public delegate void DelegateHandle<T>(T obj);

    public delegate void DelegateHandle<T1, T2>(T1 obj1, T2 obj2);

    public class ADelegateHelper
    {
    }
}
