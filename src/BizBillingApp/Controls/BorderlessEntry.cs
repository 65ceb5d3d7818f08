/*
 * Declares an Entry subclass with an empty constructor and no added members.
 */
using Xamarin.Forms;

namespace BizBillingApp.Controls
{
    public class BorderlessEntry : Entry
    {
        public BorderlessEntry()
        {
        }
    }
}
