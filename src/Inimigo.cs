/*
 * Turns toward the assigned player and walks straight at it while it is within detection range,
 * and logs an attack while inside attack range.
 */
using UnityEngine;

public class Inimigo : MonoBehaviour
{
    public float speed = 5f;
    public float detectionRange = 10f;
    public float attackRange = 1f;

    public Transform player;

    private bool isAttacking;

    void Update()
    {
        float distanceToPlayer = Vector3.Distance(transform.position, player.position);

        if (distanceToPlayer < detectionRange)
        {
            transform.LookAt(player);
            transform.position += transform.forward * speed * Time.deltaTime;

            // The attack check sits inside the detection branch, so it can only fire when
            // attackRange is below detectionRange. isAttacking blocks a new Attack until the
            // one-second wait ends.
            if (distanceToPlayer < attackRange && !isAttacking)
            {
                StartCoroutine(Attack());
            }
        }
    }

    private System.Collections.IEnumerator Attack()
    {
        isAttacking = true;
        Debug.Log("Enemy attacking!");
        yield return new WaitForSeconds(1f);
        isAttacking = false;
    }
}
