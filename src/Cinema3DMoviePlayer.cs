using UnityEngine;

/// <summary>
/// Shows the movie of a given type among its movies, and hides it again.
/// </summary>
public class Cinema3DMoviePlayer : MonoBehaviour
{
    [SerializeField]
    Cinema3DMovie[] movies;

    Cinema3DMovie currentMovie;

    void Start()
    {
    }

    public void Play3DAnimation(MovieType type) 
    {
        Stop3DMovie();
        currentMovie = Get3DMovieByType(type);
        if (currentMovie != null)
        {
            currentMovie.gameObject.SetActive(true);
        }
    }


    public void Stop3DMovie() 
    {
        if (currentMovie != null)
        {
            currentMovie.gameObject.SetActive(false);
        }
    }

    Cinema3DMovie Get3DMovieByType(MovieType type) 
    {
        return System.Array.Find(movies, movie => movie.Type == type);
    }
}
