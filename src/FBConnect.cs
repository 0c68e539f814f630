/*
 * Handles a few social-network actions. DoLike logs in unless the static flag is set, then opens
 * the page in a browser. CheckLike writes to SA_StatusBar whether the current user likes the page,
 * loading the likes list first when the first check is negative.
 */
using UnityEngine;

public class FBConnect : MonoBehaviour {

    string UNION_ASSETS_PAGE_ID = "YOUR_FACEBOOK_PAGE_ID";

    static bool IsAuntificated = false;

    void Connect() {

        if(!IsAuntificated) {  
            SPFacebook.instance.Login("email,publish_actions");
        }       
    }

    public void LikePage() {

        Application.OpenURL ("https://www.facebook.com/ExampleRacingPage");
    }

    public void CheckLike() {

        bool liked = SPFacebook.instance.IsUserLikesPage (SPFacebook.instance.UserId, UNION_ASSETS_PAGE_ID);

        if(liked) {
            SA_StatusBar.text = "Current user Likes Drift Tuner";
        } else {
            // The handler is attached before LoadLikes so the result is caught. OnLikesLoaded
            // detaches it, so it runs once per request.
            SPFacebook.instance.OnLikesListLoadedAction += OnLikesLoaded;
            SPFacebook.instance.LoadLikes(SPFacebook.instance.UserId, UNION_ASSETS_PAGE_ID);
        }

    
    }

    void OnLikesLoaded(FB_APIResult result) {
        SPFacebook.instance.OnLikesListLoadedAction -= OnLikesLoaded;
        bool liked = SPFacebook.instance.IsUserLikesPage (SPFacebook.instance.UserId, UNION_ASSETS_PAGE_ID);
        if(liked) {
            SA_StatusBar.text = "Current user Likes Drift Tuner";
        } else {
            SA_StatusBar.text = "Current user does not like Drift Tuner";
        }
    }

    public void DoLike() {

        this.Connect ();
        this.LikePage ();

    }


}
