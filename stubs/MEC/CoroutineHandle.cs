// Stand-in for More Effective Coroutines' CoroutineHandle (names one running coroutine).

namespace MovementEffects
{
    public struct CoroutineHandle
    {
        internal readonly int id;

        internal CoroutineHandle(int id)
        {
            this.id = id;
        }
    }
}
