/*
 * Plays the configured 3D movie only while the linked screen is on and every occupied seat holds
 * an animal with 3D glasses on its eye point. The state is re-evaluated whenever a seat reports a
 * change and whenever the screen is touched, and the result either starts or stops the movie
 * player.
 */
using UnityEngine;
using System.Collections.Generic;


public class Cinema3DScreen : MonoBehaviour
{
    [SerializeField]
    CinemaSeat[] seats;
    [SerializeField]
    RPMScreen screen;
    [SerializeField]
    Cinema3DMoviePlayer moviePlayer;
    [SerializeField]
    MovieType movie;
    
    void Start()
    {
        foreach (var seat in seats) 
        {
            seat.OnCinemaSeatUpdate += UpdateState;
        }

        screen.OnTouch += UpdateState;
    }

    void UpdateState()
    {
        if (ShouldPlay3DScreen()) {
            Start3DScreen();
        } else {
            Stop3DScreen();
        }
    }

    bool ShouldPlay3DScreen() 
    {
        // With no occupied seats shouldPlay stays false, even when the screen is on; e.g. two
        // seated animals, one without glasses, also give false.
        bool shouldPlay = false;

        if(screen.IsScreenOn)
        {
            List<City2Animal> animals = new List<City2Animal>();
            foreach (var seat in seats) 
            {
                if (seat.animalInSeat != null) {
                    animals.Add(seat.animalInSeat);
                }
            }
            if (animals.Count > 0) 
            {
                shouldPlay = true;
                foreach (City2Animal animal in animals) {
                    if (!IsAnimalWearGlasses(animal)) {
                        shouldPlay = false;
                        break;
                    }
                }
            }
        }

        return shouldPlay;
    }

    bool IsAnimalWearGlasses(City2Animal animal) 
    {
        bool hasGlasses = false;
        // Only a Cinema3DGlasses_01 item on the Eye attach point counts; the same glasses attached
        // to any other point do not.
        foreach (var item in animal.GetAttachedItem ()) {
            if (item.Key == AnimalAttachPointType.Eye && item.Value == RPMItemType.Cinema3DGlasses_01) 
            {
                hasGlasses = true;
                break;
            }
        }
        return hasGlasses;
    }

    void Start3DScreen() 
    {
        // The player hides its current movie before showing the new one, so calling this again on
        // every update does not stack movies.
        moviePlayer.Play3DAnimation(movie);
    }

    void Stop3DScreen() 
    {
        moviePlayer.Stop3DMovie();
    }
}
