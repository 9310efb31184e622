// Stand-in for the outside library LotusAPI (namespace LotusAPI.HW: video recording), written from
// this project's callers.
namespace LotusAPI.HW
{
    // A video file being recorded (the project only holds a reference to one).
    public class VideoWriter
    {
    }
}
