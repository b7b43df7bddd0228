using System;
using System.Net.Http;
using System.Text;
using mercApp.core.actions;
using mercApp.core.serverEvent;
using mercApp.models;
using Newtonsoft.Json;
using prefabs;

namespace mercApp.core {
    public abstract class AAction<TResult> where TResult : AResult {
        private static readonly HttpClient _http = new HttpClient();

        private readonly ActionButton _button;

        protected AAction(ActionButton button = null) {
            _button = button;
        }

        public void Run() {
            Run(null, null);
        }

        public void Run(Action<TResult> onSuccess) {
            Run(onSuccess, null);
        }

        public void Run(Action<TResult> onSuccess, Action<TResult> onError) {
            if (_button != null) {
                _button.Lock();
            }
            var body = new StringContent(JsonConvert.SerializeObject(this), Encoding.UTF8, "application/json");
            var json = _http.PostAsync(App.instance.serverAddress + "/" + GetType().Name, body).Result.Content.ReadAsStringAsync().Result;
            var response = JsonConvert.DeserializeObject<Response<TResult>>(json, new ServerEventConverter());
            if (_button != null) {
                _button.Unlock();
            }

            if (response.models != null) {
                Models.Update(response.models);
            }
            if (response.events != null) {
                foreach (var e in response.events) {
                    e.Fire();
                }
            }

            if (response.statusCode == Response.StatusCode.OK) {
                if (onSuccess != null) {
                    onSuccess(response.result);
                }
                return;
            }
            if (response.statusCode == Response.StatusCode.ERROR_BLOCKED) {
                Fullscreen.Show<AccountDeleted>();
            } else {
                Dialog.Ok(Models.i18n.Get("error"), response.msg);
            }
            if (onError != null) {
                onError(response.result);
            }
        }
    }
}
