/*
 * Shows the popup and waits for it to hide on its own. It then shows it again and calls its
 * mouse-enter and mouse-leave handlers through reflection, checking that hovering holds it up and
 * leaving lets it hide.
 */
using System;
using System.Drawing;
using Ixnefen.Widget;
using Xunit;

namespace Ixnefen.Tests
{
    public class TaskbarNotifierTests
    {
        [Fact]
        public void PopupHidesAfterItsTimesUnlessTheMouseIsOverIt()
        {
            using (TaskbarNotifier popup = new TaskbarNotifier())
            {
                popup.SetBackgroundBitmap(new Bitmap(100, 50), Color.FromArgb(255, 0, 255));
                // Without this flag the mouse-enter call below would not be expected to keep the
                // popup shown.
                popup.KeepVisibleOnMouseOver = true;

                popup.Show("", "", 100, 300, 100, 0, 0);
                Assert.True(TestEnvironment.WaitUntil(() => !popup.Visible, 5));

                popup.Show("", "", 100, 300, 100, 0, 0);
                TestEnvironment.Call(popup, "OnMouseEnter", EventArgs.Empty);
                // Assert.False: the popup must still be visible when the 1.5-second wait runs out.
                Assert.False(TestEnvironment.WaitUntil(() => !popup.Visible, 1.5));

                TestEnvironment.Call(popup, "OnMouseLeave", EventArgs.Empty);
                // After the mouse leaves, the popup must hide again within 5 seconds.
                Assert.True(TestEnvironment.WaitUntil(() => !popup.Visible, 5));
            }
        }
    }
}
