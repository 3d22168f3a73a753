/*
 * Checks three things about CExtendedMenuItem. A click sent through a ContextMenu reaches the
 * handler with the item as sender, still carrying its Tag and Modifier. TagPresent follows whether
 * Tag is null. Dispose clears the Tag.
 */
using System.Windows.Forms;
using Xunit;

namespace BRATEZA.UTIL.Tests
{
    public class CExtendedMenuItemTests
    {
        [Fact]
        public void ClickHandsOnTheItemWithItsTagAndModifier()
        {
            object oTag = new object();
            CExtendedMenuItem oItem = new CExtendedMenuItem("Open");
            oItem.Tag = oTag;
            oItem.Modifier = "Shift";
            ContextMenu oMenu = new ContextMenu(new MenuItem[] { oItem });
            CExtendedMenuItem oClicked = null;
            oItem.Click += (sender, e) => oClicked = (CExtendedMenuItem)sender;

            // The click goes through the menu's own collection, so the handler's sender is the
            // item as the menu holds it.
            oMenu.MenuItems[0].PerformClick();

            Assert.Same(oTag, oClicked.Tag);
            Assert.Equal("Shift", oClicked.Modifier);
            Assert.True(oClicked.TagPresent);
            // Setting Tag back to null is enough to turn TagPresent false.
            oItem.Tag = null;
            Assert.False(oItem.TagPresent);
        }

        [Fact]
        public void DisposeDropsTheTag()
        {
            CExtendedMenuItem oItem = new CExtendedMenuItem();
            oItem.Tag = "data";

            oItem.Dispose();

            Assert.Null(oItem.Tag);
            Assert.False(oItem.TagPresent);
        }
    }
}
