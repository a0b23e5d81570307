/*
 * Holds only a static reference to the last constructed instance.
 */
namespace JalleLor
{
    class LogControl
    {
        public LogControl()
        {
            globalRef = this;
        }

        public static LogControl globalRef;
    }
}
