/*
 * Plain data holder pairing an integer user id with a finger string.
 */
namespace ZalraNix
{
    public class UserFingerVo
    {
        public int UserId { get; set; }
        public string Finger { get; set; }
    }
}
