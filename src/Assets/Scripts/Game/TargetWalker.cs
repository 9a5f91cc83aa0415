/*
 * Drives the car up the y axis through MenToPickUpList in order. While m_running, Update moves
 * toward the current man, or toward his drop point once PickedByCar, at m_speed × runSpeed units a
 * second, adding each step to DistanceTraveled. On arrival it stops and has the man walk in or
 * out, and only another call can set m_running again. Past the last man it raises the saved
 * CurrentLevel, ends the progress bar and opens GameOverPanel; hitting an "Obstacle" trigger while
 * running also opens it. GiveMoney floats a "+$amount" copy of MoneyText and credits the cash.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

// The car: drives up the road to each man, waits while he walks in, then to his drop point.
public class TargetWalker : MonoBehaviour
{
    public List<ManController> MenToPickUpList = new List<ManController>();
    public int menPicked;
    public int MenDropped;
    public int currentManIndex;

    public bool m_running;
    public float m_speed = 1f;
    public float runSpeed = 4f;
    public bool pickUpAction;
    public bool stopAction;
    public bool DontShowLocation;
    public bool DontShowTexting;
    public float DistanceTraveled;
    public GameObject lastLocationPopUp;
    public bool LevelComplete;

    public GameObject GameOverPanel;
    public TextMeshPro MoneyText;

    void Update()
    {
        if (!m_running)
            return;
        if (currentManIndex >= MenToPickUpList.Count)
        {
            CompleteLevel();
            return;
        }
        ManController man = MenToPickUpList[currentManIndex];
        float targetY = man.PickedByCar ? man.ManDropPoint.transform.position.y : man.transform.position.y;
        Vector3 position = transform.position;
        float step = Mathf.MoveTowards(position.y, targetY, m_speed * runSpeed * Time.deltaTime) - position.y;
        transform.position = new Vector3(position.x, position.y + step, position.z);
        DistanceTraveled += step;
        if (transform.position.y < targetY)
            return;

        m_running = false;
        stopAction = true;
        if (man.PickedByCar)
        {
            man.walkTowardsDropPoint();
        }
        else
        {
            pickUpAction = true;
            man.walk();
        }
    }

    void CompleteLevel()
    {
        m_running = false;
        LevelComplete = true;
        // CurrentLevel counts as 1 when it was never saved, so the first completion stores 2.
        PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel", 1) + 1);
        ProgresBarControl.Instance.startEndControl(false);
        ProgresBarControl.Instance.FadeProgressPanel();
        GameOverPanel.SetActive(true);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Obstacle") && m_running)
        {
            m_running = false;
            GameOverPanel.SetActive(true);
        }
    }

    public void GiveMoney(Vector3 position, int amount)
    {
        TextMeshPro newMoneyText = Instantiate(MoneyText);
        newMoneyText.transform.position = position;
        newMoneyText.text = "+$" + amount.ToString();
        newMoneyText.DOFade(1f, 0.5f).OnComplete(() => {
            newMoneyText.DOFade(0f, 0.25f).SetDelay(0.5f).OnComplete(() => {
                Destroy(newMoneyText.gameObject);
            });
        });
        newMoneyText.transform.DOMoveY(position.y + 1.25f, 0.5f).SetEase(Ease.OutBack);
        GameCanvasControl.Instance.updateCashAmount(amount);
    }
}
