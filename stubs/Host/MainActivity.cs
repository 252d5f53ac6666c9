// Stand-in for the phone and for the platform project's MainActivity: a console program that starts App,
// prints the screen as text and turns each typed line into a tap, a swipe, typing or an alert's answer.
using System;
using Xamarin.Forms;

namespace MTGLifeScoreboard.Droid
{
    public static class MainActivity
    {
        // As MainActivity.OnCreate: Forms.Init, then LoadApplication(new App())
        public static Phone Start()
        {
            Forms.Init(typeof(MainActivity).Assembly, typeof(App).Assembly);
            return new Phone(() => new App());
        }

        static void Main()
        {
            Phone phone = Start();
            Console.Write(phone.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "")
                {
                    continue;
                }
                string error = phone.Input(line);
                Console.Write(error != null ? error + "\n" : phone.Screen());
            }
        }
    }
}
