// Plays the Android launcher: loads the EFA server's answer from the JSON file given, starts the
// app's main activity as Android would and hands the console to the screen.
using Android.App;
using Com.Mentz.Companion.Util;
using Xamarin.Forms.Platform.Android;

EfaServer.Load(args[0]);
Activity.StartMainLauncher(typeof(SyveTra.Droid.MainActivity).Assembly);
Screen.Run();
