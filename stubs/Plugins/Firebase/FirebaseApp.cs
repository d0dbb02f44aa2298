// Stand-in for the Firebase Unity SDK app core (an outside service, not rebuilt): the dependency check always reports Available.
using System.Threading.Tasks;

namespace Firebase
{
    /// <summary>The result of the dependency check; the stand-in only ever reports Available.</summary>
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public sealed class FirebaseApp
    {
        FirebaseApp() { }

        /// <summary>An already completed task whose result is DependencyStatus.Available.</summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
