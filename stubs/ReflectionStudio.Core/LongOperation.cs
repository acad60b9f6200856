// Stand-in for ReflectionStudio.Core's LongOperation: shows the wait cursor until it is disposed.
using System;
using System.Windows;
using System.Windows.Input;

namespace ReflectionStudio.Core.Helpers
{
    public class LongOperation : IDisposable
    {
        public LongOperation(FrameworkElement owner, string message)
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = null;
        }
    }
}
