using UnityEngine;

/// <summary>
/// Keeps the movie looked up by type; lookup currently always yields null.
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
        currentMovie = Get3DMovieByType(type);
    }


    public void Stop3DMovie() 
    {

    }

    Cinema3DMovie Get3DMovieByType(MovieType type) 
    {
        return null; 
    }
}
