/*
 * Runs a timed quiz in which questions are appended during play and the last one added is the one
 * being answered. StartTick starts a dispatcher coroutine that subtracts TickTime milliseconds
 * from RemainTime every TickTime/1000 seconds. When time runs out, it clamps RemainTime to zero,
 * stops the timer and raises OnEnd. A correct choice adds two seconds, capped at TotalTime, and
 * the number of correct answers selects a rank text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DordeZo.Model.Game
{
    public class QuestionGame
    {
        public List<Question> questions { get; private set; }
        /// <summary>
        /// Times are in milliseconds: 30 * 1000 is a 30-second round, with a tick every 100 ms.
        /// </summary>
        public static float TotalTime = 30 * 1000;
        public static float TickTime = 100;
        /// <summary>
        /// Starts at TotalTime when the instance is created, and nothing in this class resets it.
        /// </summary>
        public float RemainTime = TotalTime;

        public QuestionGame()
        {
            this.questions = new List<Question>();
        }

        public event EventHandler OnEnd;
        public event EventHandler OnChoose;
        public event EventHandler OnTickChange;
        public event EventHandler OnQuestionChange;

        /// <summary>
        /// Handle of the running timer; null means stopped, which is what ticking reports.
        /// </summary>
        private Coroutine c;

        private IEnumerator Timer()
        {
            while (true)
            {
                yield return new WaitForSeconds(TickTime/1000f);
                doTick();
            }
        }

        private void doTick()
        {
            // Starting from 30000, 300 ticks of 100 reach 0 and end the game.
            RemainTime -= TickTime;
            if (RemainTime <= 0)
            {
                RemainTime = 0;
                this.StopTick();
                if (OnEnd != null)
                {
                    OnEnd(null, null);
                }
            }
        }

        public void StartTick()
        {
            // This guard makes repeated calls harmless, so only one timer coroutine runs at a
            // time.
            if (c == null)
            {
                c = UnityMainThreadDispatcher.Instance().StartCoroutine(Timer());
                if (OnTickChange != null)
                {
                    OnTickChange(this, null);
                }
            }
        }

        public void StopTick()
        {
            if (c != null)
            {
                UnityMainThreadDispatcher.Instance().StopCoroutine(c);
                c = null;
                if (OnTickChange != null)
                {
                    OnTickChange(this, null);
                }
            }
        }

        public void AddQuestion(Question question)
        {   
            questions.Add(question);
            if(OnQuestionChange != null)
            {
                OnQuestionChange(this, null);
            }
        }

        public void MakeChoose(int index)
        {
            // A choice always applies to the latest question, and the call is ignored when there
            // are no questions.
            var init = currentQuestion;
            if (init == null)
                return;
            init.selectIndex = index;
            // 加两秒
            if(init.selectIndex == init.answerIndex)
            {
                // With 29000 left, a correct answer gives min(30000, 31000) = 30000.
                this.RemainTime = Mathf.Min(TotalTime, RemainTime + 2f * 1000);
            }

            if(OnChoose != null)
            {
                OnChoose(null, null);
            }
        }

        public bool ticking
        {
            get
            {
                return c != null;
            }
        }

        public List<Question> bingoQuestions
        {
            get
            {
                return this.questions.Where(i => i.IsBingo).ToList();
            }
        }

        public string appellation
        {
            get
            {
                var justWatch = this.bingoQuestions.Count;
                // Fewer than 4 correct gives text 189, 4 to 7 gives text 190, and 8 or more gives
                // text 191.
                if (justWatch < 4)
                    return TextService.TxtById(189);
                if (justWatch < 8)
                    return TextService.TxtById(190);
                return TextService.TxtById(191);
            }
        }

        public Question getQuestion(string locationId)
        {
            // Returns the first question for that location, or null if none matches.
            return this.questions.Find(i => i.locationId == locationId);
        }

        public Question currentQuestion
        {
            get
            {
                return this.questions.Count <= 0 ? null : this.questions.Last();
            }
        }
    }
}
