/*
 * Code-behind for the empty window the helper shows out of sight.
 */
using System.Windows;

namespace JalraLia.NET.Common.WCF
{
    public partial class WCFServiceHostingWindow : Window
    {
        public WCFServiceHostingWindow()
        {
            InitializeComponent();
        }
    }
}
