// Stand-in for TwainDotNet: surface only, see README.
namespace TwainDotNet
{
    public class Twain { }
}
