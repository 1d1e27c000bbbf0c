using System;
using ResourceBuilder_Net_Resourcer;

namespace Example
{
	/// <summary>
	/// Does the COM host's part: loads the file named by the first argument, lists its
	/// resources and, given a second file name, saves them to it
	/// </summary>
	class Program
	{
		/// <summary>
		/// Main expects at least one argument, the file to load; a second one is the file to save
		/// to.
		/// </summary>
		static void Main(string[] args)
		{
			RB_Net_Resourcer resourcer = new RB_Net_Resourcer();
			if (!resourcer.Load(args[0]))
			{
				Console.WriteLine("not loaded");
				return;
			}
			// Index runs 0 to ResourceCount()-1; each row is name, type, size and culture, tab
			// separated.
			for (int i = 0; i < resourcer.ResourceCount(); i++)
			{
				string name, type;
				resourcer.ResourceName(i, out name);
				resourcer.ResourceType(i, out type);
				//the size of a cursor needs Windows' icon handles: Mono has no user32 for them
				object size = type == "System.Windows.Forms.Cursor" ? (object)"" : resourcer.ResourceSize(i);
				Console.WriteLine("{0}\t{1}\t{2}\t{3}", name, type, size, resourcer.ResourceCulture(i));
			}
			if (args.Length > 1)
				Console.WriteLine(resourcer.Save(args[1]));
		}
	}
}
