using System;
using System.IO;
using Android.App;
using Com.Mentz.Companion.Util;
using SyveTra.Droid;
using Xamarin.Forms.Platform.Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyveTra.Tests
{
	/// <summary>The app started on the sample answer as the launcher starts it, and what its screen printed.</summary>
	sealed class Phone
	{
		readonly StringWriter _output = new StringWriter();

		public Phone(Action<EfaAnswer> change = null)
		{
			EfaServer.Load("efa-sample.json");
			change?.Invoke(EfaServer.Answer);
			Screen.Out = _output;
			Activity.StartMainLauncher(typeof(MainActivity).Assembly);
		}

		public App App => (App)Xamarin.Forms.Application.Current;
		public string Output => _output.ToString();

		/// <summary>Types the lines on the screen and returns what it printed for them.</summary>
		public string Type(params string[] lines)
		{
			var start = Output.Length;
			Screen.In = new StringReader(string.Join("\n", lines));
			Screen.Run();
			return Output.Substring(start);
		}
	}
}
