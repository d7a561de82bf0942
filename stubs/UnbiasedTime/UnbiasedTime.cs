// Stand-in for the Unbiased Time plugin: the device clock (DateTime.Now); there is no clock the
// player could have set apart from it here.
using System;

public class UnbiasedTime
{
    static UnbiasedTime _instance;

    public static UnbiasedTime Instance => _instance ??= new UnbiasedTime();

    public DateTime Now() => DateTime.Now;
}
