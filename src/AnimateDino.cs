using UnityEngine;
using UnityEngine.UI;

public class AnimateDino : MonoBehaviour {

    private Image image;
    public Sprite[] dinoImages;
    public float spriteChangeRate = 0.3f;
    public bool playSound;
    private AudioSource audioSource;
    private int spriteCounter;
    private bool invoked;

    // Start is called before the first frame update
    void Start () {

        // Invoke timers scale with timeScale; zero would freeze the animation and shout.
        Time.timeScale = 1;
        image = GetComponent<Image> ();
        if(playSound){
            audioSource = GetComponent<AudioSource> ();
            Invoke("Shout", 3f);
        }

        // Chama o método UpdateSprite a cada spriteChangeRate segundos
        InvokeRepeating ("UpdateSprite", spriteChangeRate, spriteChangeRate);
    }

    void Shout () {
        audioSource.Play ();
    }

    void UpdateSprite () {

        // With four sprites, ticks show indices 1, 2, 3, 0; the array must be non-empty.
        spriteCounter++;
        if (spriteCounter == dinoImages.Length) // reinicia a animação do começo
            spriteCounter = 0;

        image.sprite = dinoImages[spriteCounter];
    }
}
