/*
 * Holds a config path that can be read and written.
 */
using System;

namespace com.telrania.zonk.king.model.login {
    public interface ILoginModel {
        String ConfigPath { get; set;}
    }
}
