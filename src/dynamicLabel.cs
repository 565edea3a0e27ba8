using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace elbeDor
{
	/// <summary>
	/// A stack of labels on a form, each added under the one before it.</summary>
	public class dynamicLabel
	{
		private Form owner;
		private ArrayList labels = new ArrayList();

		public dynamicLabel(Form owner)
		{
			this.owner = owner;
		}

		/// <summary>Puts a new label at the left edge of the form, 16 pixels under the last one.</summary>
		public void AddLabel()
		{
			Label label = new Label();
			label.Location = new Point(0, labels.Count * 16);
			label.Height = 16;
			owner.Controls.Add(label);
			labels.Add(label);
		}

		public int Count
		{
			get { return labels.Count; }
		}

		public Label this[int index]
		{
			get { return (Label)labels[index]; }
		}
	}
}
