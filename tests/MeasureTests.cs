using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ScreenMeasurer.Tests
{
    public class MeasureTests
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, Private).GetValue(o);
        }

        [Fact]
        public void StartShowsTrayIconAndHidesForm()
        {
            using (var form = new main())
            {
                var notifier = Field<NotifyIcon>(form, "notifier");
                Assert.NotNull(notifier.Icon);
                Assert.True(notifier.Visible);
                Assert.Equal("Screen measurer", notifier.Text);

                form.Show();
                Application.DoEvents();
                Assert.False(form.Visible);
            }
        }
    }
}
