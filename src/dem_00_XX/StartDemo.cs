/*
 * Runs a three-state scene. Start sets the idle state with arrows hidden, a black energy tint and
 * no field emission, and StartScene plays intro with that same look. NextStage switches to working
 * with arrows, a blue tint and emission. The current state decides how OnEnable resumes animation
 * after the object was disabled. The tint is set on a Material field, so every renderer sharing
 * that material changes with it.
 */
using UnityEngine;
using System;

namespace dem_00_XX 
{
    public class StartDemo : Demo
    {
        //Возможные состояния
        private enum State {Idle, Intro, Working }
        private State currentState;

        public ParticleSystem magnField;                  //Магнитное поле
        public Material energy;
        public Transform[] arrows;                        //стрелки, исходящие из соленоида

        private float lastTime;

        // Use this for initialization
        void Start()
        {
            foreach (var t in arrows)
            {
                t.gameObject.renderer.enabled = false;
            }
            energy.SetColor("_TintColor", Color.black);
            magnField.enableEmission = false;

            currentState = State.Idle;
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Maps each state to its clip name and returns an empty string for any other value.
        /// </summary>
        private string GetAnimName(State state)
        {
            if (state == State.Idle)
            {
                return "idle";
            }
            else if (state == State.Intro)
            {
                return "intro";
            }
            else if (state == State.Working)
            {
                return "working";
            }

            return String.Empty;
        }

        private void EnableArrows(bool state)
        {
            foreach (var t in arrows)
            {
                t.gameObject.renderer.enabled = state;
            }
        }

        //Сохраняем время анимации, для плавного перехода тз одного состояния в другое
        private void OnDisable()
        {
            // The intro clip time is saved only in Intro; in other states the old value is kept
            // and logged.
            if (currentState == State.Intro)
            {
                lastTime = animation["intro"].time;
            }
            Debug.Log(lastTime);
        }

        //плавный переход в разные состояния
        private void OnEnable()
        {
            // On the first enable, which comes before Start, the state is still Idle, so neither
            // branch runs.
            if (currentState == State.Working)
            {
                // The working clip resumes at the current game time rather than at a saved one.
                animation["working"].time = Time.time;
                animation["working"].enabled = true;
            }
            else if (currentState == State.Intro)
            {
                animation["intro"].time = lastTime;
                animation["intro"].enabled = true;
            }
        }

        /// <summary>
        /// Старт инперактивной схемы
        /// </summary>
        public void StartScene()
        {
            energy.SetColor("_TintColor", Color.black);
            magnField.enableEmission = false;

            animation.Play("intro");
            currentState = State.Intro;

            EnableArrows(false);

        }

        /// <summary>
        /// "Включение" интерактивной схемы
        /// </summary>
        public void NextStage()
        {
            EnableArrows(true);
            energy.SetColor("_TintColor", Color.blue);
            magnField.enableEmission = true;

            animation.Play("working");
            currentState = State.Working;
        }

    }
}
