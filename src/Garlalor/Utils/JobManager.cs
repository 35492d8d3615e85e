/*
 * The persistent object that Job coroutines run on.
 */
namespace Garlalor.Utils
{
    public class JobManager : AutoMonoSingleton<JobManager>
    {
    }
}
