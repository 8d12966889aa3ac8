// Stand-ins for what is not here, run under Mono by stubs/run:
//   StandIns.exe laser <serial number> <lock date yyyy-MM-dd>   the fibre laser (Laser.cs)
//   StandIns.exe server                                          the activation server (ActivationServer.cs)
using System;
using System.Globalization;

namespace StandIns
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args[0] == "laser")
            {
                new Laser(Convert.ToInt32(args[1]), DateTime.ParseExact(args[2], "yyyy-MM-dd", CultureInfo.InvariantCulture)).Run();
            }
            else if (args[0] == "server")
            {
                ActivationServer.Run();
            }
        }
    }
}
