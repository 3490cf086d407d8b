using UnityEngine;

public class Fire : MonoBehaviour
{
    public float FireSpeed;
    // Start is called before the first frame update
    void Start()
    {
        // Bullets that hit nothing are removed after one second, and that miss does not reduce
        // NumOfBullets.
        Destroy(gameObject,1f);
    }

    void FixedUpdate()
    {
        transform.Translate(Vector3.up * FireSpeed * Time.deltaTime,Space.Self);
    }

    //This is for Implemeting Particle Collution between gun-fire and obstacle
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Obstacle")     //Fire on(Hit) the obstacle, both are destroyed
        {
            Destroy(gameObject);
            Destroy(collision.gameObject);
            GameManager.NumOfShooted++;
            GameManager.Instance.ShowExplosionEffect(collision.gameObject.transform.position);
            if(GameManager.NumOfShooted == GameManager.TotalFire)
            {
                GameManager.onGui = true;
                UIManager.Instance.LevelComplete();
            }
        }

        // The boss stays until the hit count reaches bossPwr, and each hit moves the power bar up
        // by one.
        if(collision.tag == "BossObstacle")        
        {
            Destroy(gameObject);
            GameManager.NumOfShooted++;
            GameManager.Instance.ShowExplosionEffect(collision.gameObject.transform.position);
            UIManager.Instance.UpdateBossPowerSlider(GameManager.NumOfShooted);
            // Uses == and not >=, so the level completes only when the count lands exactly on
            // bossPwr.
            if(GameManager.NumOfShooted == GameManager.bossPwr)
            {
                Destroy(collision.gameObject);
                GameManager.onGui = true;
                UIManager.Instance.LevelComplete();
            }
        }

        // Only hitting the border uses up a bullet; hits on obstacles do not.
        if(collision.tag == "Boarder")      //Fire on(Hit) The Boarder, Object destroy and bullet is consumed.
        {
            Debug.Log("Fire Collide with the boarder");
            Destroy(gameObject);
            GameManager.NumOfBullets--;
            UIManager.Instance.UpdateBullets(GameManager.NumOfBullets);
            // Game over happens when the last bullet reaches the border, even if obstacles are
            // left.
            if(GameManager.NumOfBullets == 0)       //if Respect the no of fire , it's a condition which by gameover
            {
                UIManager.Instance.Gameover();
                GameManager.onGui = true;
            }
        }

    }
}
