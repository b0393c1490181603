/*
 * ANSI escape sequences that color terminal text; each color constant starts a foreground color,
 * and RESET returns to default attributes.
 */
namespace Tizen.TV.Service.CoBA.Common
{
    public class FontColor
    {
        public const string RESET = "\x1B[0m";
        public const string RED = "\x1B[031m";
        public const string GREEN = "\x1B[032m";
        public const string YELLOW = "\x1B[033m";
        public const string BLUE = "\x1B[034m";
        public const string PURPLE = "\x1B[035m";
        public const string CYAN = "\x1B[036m";
        public const string GRAY = "\x1B[037m";
   }
}
