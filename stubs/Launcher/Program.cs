// Stand-in for Android's part in starting the app: creates MainActivity, runs its OnCreate, runs the main loop.
Android.App.Instrumentation.StartActivitySync<DbSqlXmlConverter.Droid.MainActivity>();
Android.OS.Looper.Loop();
