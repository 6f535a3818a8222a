/*
 * List view whose DoubleBuffered always reads true and ignores assignments.
 */
using System.Windows.Forms;

namespace TorviZa
{
	class MyListView : ListView
	{
		protected override bool DoubleBuffered {
             get {return true;} 
             set {}
         }
		public MyListView()
		{
			
		}
	}
}
